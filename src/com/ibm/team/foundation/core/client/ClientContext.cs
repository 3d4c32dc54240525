/*
 * The kinds of program a client runs in. CoreEnvironmentInitializer marks the environment as a
 * standalone application.
 */
namespace com.ibm.team.foundation.core.client
{
    public enum ClientContext
    {
        STANDALONE_APPLICATION
    }
}

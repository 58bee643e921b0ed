/*
 * Declares four state enums for license, deploy, server and device status, each with explicit
 * integer values starting at 0.
 */
namespace VideoWallDesigner.ViewModel
{
    public enum LICENSE_STATE
    {
        OFFLINE = 0,
        NotMatch = 1,
        Match = 2
    }
    public enum SOLLAVIK_DEPLOY_STATE
    {
        NOT_CREATE = 0,
        TUNE = 1,
        SETUP = 2
    }
    public enum SERVER_STATE
    {
        Disconnect = 0,
        Connect = 1,
        Sync = 2
    }
    public enum DEVICE_STATE
    {
        OFFLINE = 0, 
        Disconnect = 1,
        Connect = 2,
        Error = 3
    }
}

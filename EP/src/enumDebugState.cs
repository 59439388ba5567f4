/*
 * Debug states; NONE is 0, PLAY to STOP are 1–4, RECORD variants 5–8.
 */
namespace EP
{
    public enum enumDebugState
    {
        NONE = 0,
        PLAY ,
        STEP ,
        PAUSE, 
        STOP ,
        RECORD ,
        RECORDSTOP,
        RECORDSTEP,
        RECORDPAUSE,
    }
}

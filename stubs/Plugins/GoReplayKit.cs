// Stand-in for the GoReplayKit screen-recording plugin: its events, dispatched through the game's GlobalEvent.
namespace GoReplayKit
{
    public enum ReplayKitEvent
    {
        Init,
        StartRecord,
        StopAndPlay,
    }
}

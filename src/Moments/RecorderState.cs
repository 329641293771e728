/*
 * Recorder states with explicit values: Recording 0, Paused 1, PreProcessing 2.
 */
namespace Moments
{
    public enum RecorderState
    {
        Recording = 0,
        Paused = 1,
        PreProcessing = 2
    }
}

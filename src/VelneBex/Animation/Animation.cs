namespace VelneBex.Animation;


public partial class Animation : IdentifierSet<Track>
{
    public delegate void AnimationStartedDelegate(Animation animation, bool looping);

    public delegate void FinishedPlayingDelegate(Animation animation, bool looping);

    public delegate void RenderFramesDelegate(Animation animation, int time, FrameSet frames);

    private int _duration;

    public event AnimationStartedDelegate? StartedPlayingEvent;

    public event FinishedPlayingDelegate? FinishedPlayingEvent;

    public event RenderFramesDelegate? RenderFramesEvent;

    private bool _loop;

    public Animation()
    {
        _duration = 0;
        _loop = false;
    }

    /// <summary>
    /// Half-open range: the duration itself is already past the end.
    /// </summary>
    public bool InRange(int time)
    {
        return time >= 0 && time < _duration;
    }

    public void FinishedPlaying(bool looping)
    {
        FinishedPlayingDelegate? finishedPlayingEvent = FinishedPlayingEvent;
        finishedPlayingEvent?.Invoke(this, looping);
    }

    public void StartedPlaying(bool looping)
    {
        AnimationStartedDelegate? startedPlayingEvent = StartedPlayingEvent;
        startedPlayingEvent?.Invoke(this, looping);
    }

    /// <summary>
    /// Renders the state at the longest track's end time.
    /// </summary>
    public void RenderEndFrames() => RenderFrames(GetMaxDuration());

    public FrameSet FramesAtEnd() => FramesAt(GetMaxDuration());

    public int Duration
    {
        get => _duration;
        set => _duration = value;
    }

    public bool Loop
    {
        get => _loop;
        set => _loop = value;
    }
}

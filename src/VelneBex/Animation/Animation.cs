namespace VelneBex.Animation;

using System;
using System.Collections.Generic;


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

    /// <summary>
    /// The end time of the longest track; 0 for an animation without tracks or with only empty
    /// ones.
    /// </summary>
    public int GetMaxDuration()
    {
        int maxDuration = 0;
        foreach (Track track in _set.Values)
        {
            maxDuration = Math.Max(maxDuration, track.GetMaxDuration());
        }
        return maxDuration;
    }

    /// <summary>
    /// Each non-empty track renders its frame at the given time (raising its RenderFrameEvent),
    /// then RenderFramesEvent gets all of them at once. Loop and Duration are passed on as the
    /// tracks' loop setting and loop time.
    /// </summary>
    public void RenderFrames(int time)
    {
        foreach (Track track in _set.Values)
        {
            if (!track.Empty)
            {
                track.RenderFrame(time, _loop, _duration);
            }
        }
        RenderFramesDelegate? renderFramesEvent = RenderFramesEvent;
        renderFramesEvent?.Invoke(this, time, FramesAt(time));
    }

    /// <summary>
    /// The frame of every non-empty track at the given time, under the same identifiers as the
    /// tracks; nothing is rendered and no event is raised.
    /// </summary>
    public FrameSet FramesAt(int time)
    {
        FrameSet frames = new FrameSet();
        foreach (KeyValuePair<TrackIdentifier, Track> entry in _set)
        {
            if (!entry.Value.Empty)
            {
                frames.Append(entry.Key, entry.Value.FrameAt(time, _loop, _duration));
            }
        }
        return frames;
    }

    /// <summary>
    /// True when at least one keyframe of any track took the matrix.
    /// </summary>
    public bool PremultiplyViewMatrix(Matrix4 viewMatToPremultiply)
    {
        int changedFrames = 0;
        foreach (Track track in _set.Values)
        {
            changedFrames += track.PremultiplyViewMatrix(viewMatToPremultiply);
        }
        return changedFrames > 0;
    }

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

/*
 * Keyframe tracks for animated values, each keyed by a TrackIdentifier that pairs either a viewer
 * object or a viewer with a value type. A Track keeps its keyframes in ascending time order and
 * evaluates a time by taking four neighbouring keyframes through SurroundingFrames and passing
 * them to Frame.Interpolate. When a transition is started, the current track is cloned into a
 * previous track, and FrameAt blends from that older path to the new one over the transition
 * window; previous tracks can chain. CleanPast and Clear trim keyframes and previous tracks that a
 * given time no longer needs.
 */
using System;
using System.Collections.Generic;

namespace VelneBex.Animation;

/// <summary>
/// Exactly one of _viewer and _viewerObject is set, chosen by the constructor, and _objectType
/// records which one it is.
/// </summary>
public class TrackIdentifier : IDisposable
{
    protected ObjectType _objectType;

    protected ValueType _valueType;

    protected Viewer? _viewer;

    protected ViewerObject? _viewerObject;

    public TrackIdentifier(ViewerObject viewerObject, ValueType valueType)
    {
        _viewer = null;
        _viewerObject = viewerObject;
        _valueType = valueType;
        _objectType = ObjectType.VIEWER_OBJECT;
    }

    public TrackIdentifier(Viewer viewer, ValueType valueType)
    {
        _viewer = viewer;
        _viewerObject = null;
        _valueType = valueType;
        _objectType = ObjectType.VIEWER;
    }

    public bool Is(ViewerObject viewerObject, ValueType valueType)
    {
        // The object is compared by reference, so a different instance with the same content does
        // not match.
        return _valueType == valueType && ReferenceEquals(viewerObject, _viewerObject);
    }

    public bool Is(Viewer viewer, ValueType valueType)
    {
        return _valueType == valueType && ReferenceEquals(viewer, _viewer);
    }

    private void ReleaseReferences()
    {
        _viewer = null;
        _viewerObject = null;
    }

    /// <summary>
    /// Only explicit disposal drops the viewer and object references; the finalizer path changes
    /// nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseReferences();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }
}

public partial class Track : IDisposable
{
    public delegate void RenderFrameDelegate(Track animation, Frame frame);

    /// <summary>
    /// Kept in ascending time order, which FrameIndexAt, InRange and CleanPast rely on; Append does
    /// not sort, so frames must be appended in time order.
    /// </summary>
    private List<Frame> _keyFrames;

    /// <summary>
    /// The track as it was before the latest transition; FrameAt blends from it between
    /// _transitionStart and _transitionEnd, and it may hold its own previous track.
    /// </summary>
    private Track? _prevoiusTrack;

    private int _transitionStart;

    private int _transitionEnd;

    /// <summary>
    /// The keyframe list is copied, so adding or clearing on one track leaves the other's list
    /// alone, but the Frame objects and the previous track are shared.
    /// </summary>
    protected Track(Track clone)
    {
        _prevoiusTrack = clone._prevoiusTrack;
        _keyFrames = new List<Frame>(clone._keyFrames);
        _transitionStart = clone._transitionStart;
        _transitionEnd = clone._transitionEnd;
    }

    public Track() => _keyFrames = new List<Frame>();

    public virtual Track Clone() => new(this);

    /// <summary>
    /// True from the first keyframe's time up to but not including the last's, e.g. keyframes at 0
    /// and 100 give true for 0 through 99; a one-frame track is never in range.
    /// </summary>
    public bool InRange(int time)
    {
        if (Empty)
        {
            return false;
        }

        if (LastFrame!.time <= time)
        {
            return false;
        }

        return FirstFrame.time <= time;
    }

    /// <summary>
    /// Throws on an empty track; this needs at least one keyframe, since SurroundingFrames repeats
    /// end frames to fill all four slots.
    /// </summary>
    public Frame FrameAt(int time, bool loop, int loopTime)
    {
        if (Empty)
        {
            throw new Exception("Track is empty");
        }

        var surroundingFrames = SurroundingFrames(time, 2, 2, loop);
        var f3 = surroundingFrames[3];
        var f2 = surroundingFrames[2];
        var f1 = surroundingFrames[1];
        var f0 = surroundingFrames[0];
        var interpolated = Frame.Interpolate(time, f0, f1, f2, f3, loopTime);
        var prevoiusTrack = _prevoiusTrack;
        if (prevoiusTrack != null)
        {
            int transitionStart = _transitionStart;
            int transitionEnd = _transitionEnd;
            // An empty or inverted window, or a time outside it, leaves the previous track unused.
            if (transitionStart < transitionEnd && time >= transitionStart && time < transitionEnd)
            {
                // t runs from 0 at the start of the window toward 1 at its end, e.g. window 100 to
                // 200 at time 150 gives 0.5.
                var t = (time - transitionStart) / (float)(transitionEnd - transitionStart);
                // Recursion, so a previous track that is itself mid-transition blends its own
                // predecessor in first.
                var prevFrame = prevoiusTrack.FrameAt(time, loop, loopTime);
                Frame blended = prevFrame.Interpolate(time, t, prevFrame, interpolated);
                GC.KeepAlive(this);
                return blended;
            }
        }

        GC.KeepAlive(this);
        return interpolated;
    }

    public Frame FrameAt(int time) => FrameAt(time, false, 0);

    /// <summary>
    /// An empty track counts as over; otherwise it is over from the last keyframe's time on.
    /// </summary>
    public bool IsOver(int time)
    {
        return Empty || LastFrame!.time <= time;
    }

    public void Append(Frame frame)
    {
        _keyFrames.Add(frame);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// The offset is relative to the last keyframe, e.g. last at 300 with 50 gives 350; on an empty
    /// track it becomes the absolute time. The passed frame's time is overwritten.
    /// </summary>
    public void Append(Frame frame, int timeAfterLastFrame)
    {
        frame.time = timeAfterLastFrame;
        if (LastFrame != null)
        {
            int time = LastFrame.time;
            frame.time += time;
        }

        _keyFrames.Add(frame);
        GC.KeepAlive(this);
    }

    public void Insert(int time, Frame frame)
    {
        frame.time = time;
        // Goes after every keyframe at or before the time, so equal times keep insertion order;
        // e.g. frames 0, 100, 200 and time 100 give index 2. On an empty track FrameIndexAt
        // returns -1, giving index 0.
        int index = !Empty && time < FirstFrame.time ? 0 : FrameIndexAt(time) + 1;
        _keyFrames.Insert(index, frame);
        GC.KeepAlive(this);
    }

    public void Clear()
    {
        // Clears the whole chain of previous tracks as well and detaches it.
        var prevoiusTrack = _prevoiusTrack;
        if (prevoiusTrack != null)
        {
            prevoiusTrack.Clear();
            _prevoiusTrack = null;
        }

        _keyFrames.Clear();
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Keeps the keyframe before the current one, since four-frame interpolation reads it.
    /// </summary>
    public void CleanPast(int time)
    {
        if (IsOver(time))
        {
            Clear();
        }
        else
        {
            var prevoiusTrack = _prevoiusTrack;
            if (prevoiusTrack != null)
            {
                // Once the transition has ended, the previous track is no longer read and is
                // dropped.
                if (_transitionEnd <= time)
                {
                    prevoiusTrack.Clear();
                    _prevoiusTrack = null;
                }
                else
                {
                    prevoiusTrack.CleanPast(time);
                }
            }

            // E.g. keyframes at 0, 100, 200, 300 and time 250 give index 2, so only the frame at 0
            // is removed.
            int index = FrameIndexAt(time);
            if (index > 1)
            {
                _keyFrames.RemoveRange(0, index - 1);
            }

            GC.KeepAlive(this);
        }
    }

    public void AppendWithTransition(int time, int transitionDuration, Frame frame, int timeAfterLastFrame)
    {
        // A transition starts only while the track still runs and the time lies in its final
        // segment; the clone is taken before the new frame is appended, so it keeps the old
        // ending.
        if (!IsOver(time) && FrameIndexAt(time) >= _keyFrames.Count - 2)
        {
            _prevoiusTrack = Clone();
            _transitionStart = time;
            int lastTime = LastFrame!.time;
            int end = _transitionStart + transitionDuration;
            // The blend cannot outlast the old path, e.g. time 450, duration 100 and old last
            // keyframe 500 give an end of 500.
            _transitionEnd = Math.Min(end, lastTime);
        }

        Append(frame, timeAfterLastFrame);
    }

    public void InterruptWithTransition(int time, int transitionDuration, Frame frame0, Frame frame1, int timeAfterLastFrame)
    {
        // An over track gets no blend source and the new keyframes simply replace it.
        if (!IsOver(time))
        {
            var prevoiusTrack = Clone();
            _prevoiusTrack = prevoiusTrack;
            _transitionStart = time;

            // The end is capped by the new segment's end and the old last keyframe, e.g. time 100,
            // offset 200, old last 250 and duration 500 give 250.
            var limit = Math.Min(time + timeAfterLastFrame, prevoiusTrack.LastFrame!.time);
            var end = _transitionStart + transitionDuration;
            _transitionEnd = Math.Min(end, limit);
        }

        // After clearing, Insert puts frame0 at the given time and Append places frame1
        // timeAfterLastFrame after it.
        _keyFrames.Clear();
        Insert(time, frame0);
        Append(frame1, timeAfterLastFrame);
    }

    public int GetMaxDuration()
    {
        if (Empty)
        {
            return 0;
        }

        // The last keyframe's time, not the span from the first keyframe.
        return LastFrame!.time;
    }

    public virtual void RenderFrame(int time, bool loop, int loopTime)
    {
        // Throws on an empty track, as FrameAt does.
        var frame = FrameAt(time, loop, loopTime);
        RenderFrameDelegate? @delegate;
        @delegate = RenderFrameEvent;
        @delegate?.Invoke(this, frame);
    }

    public event RenderFrameDelegate? RenderFrameEvent;

    public Frame? LastFrame
    {
        get
        {
            Frame? frame;
            if (_keyFrames.Count > 0)
            {
                frame = _keyFrames[_keyFrames.Count - 1];
            }
            else
            {
                frame = null;
            }

            GC.KeepAlive(this);
            return frame;
        }
    }

    public Frame FirstFrame
    {
        get
        {
            // Throws when there are no keyframes, unlike LastFrame, which returns null.
            Frame result = _keyFrames[0];
            GC.KeepAlive(this);
            return result;
        }
    }

    public bool Empty
    {
        get
        {
            var result = _keyFrames.Count == 0;
            GC.KeepAlive(this);
            return result;
        }
    }

    /// <summary>
    /// A fresh set per call, so frames seen in an earlier call are handled again.
    /// </summary>
    public int PremultiplyViewMatrix(Matrix4 viewMatToPremultiply) => PremultiplyViewMatrix(viewMatToPremultiply, new HashSet<Frame>());

    /// <summary>
    /// A transition's copy shares frame objects with this track; done keeps each frame to one turn.
    /// </summary>
    private int PremultiplyViewMatrix(Matrix4 viewMatToPremultiply, HashSet<Frame> done)
    {
        int index;
        var count = 0;
        var keyFrames = _keyFrames;
        if (keyFrames != null)
        {
            index = 0;
            while (index < _keyFrames.Count)
            {
                // done.Add runs first, so a frame shared with a previous track is multiplied only
                // once; only frames whose PremultiplyViewMatrix returns true are counted.
                if (done.Add(_keyFrames[index]) && _keyFrames[index].PremultiplyViewMatrix(viewMatToPremultiply))
                {
                    count++;
                }

                index++;
            }
        }

        var prevoiusTrack = _prevoiusTrack;
        if (prevoiusTrack != null && !ReferenceEquals(this, prevoiusTrack))
        {
            // Frames of the previous track are updated with the same set but are not added to the
            // returned count.
            _prevoiusTrack!.PremultiplyViewMatrix(viewMatToPremultiply, done);
        }

        GC.KeepAlive(this);
        return count;
    }

    /// <summary>
    /// Dispose leaves the list null; PremultiplyViewMatrix checks for that before reading it.
    /// </summary>
    private void ReleaseFrames() => _keyFrames = null!;

    /// <summary>
    /// Linear scan for the last keyframe at or before the time; times before the first give 0 and
    /// times past the last give count - 1, e.g. keyframes 0, 100, 200 give 1 for 150, 0 for -5 and
    /// 2 for 300.
    /// </summary>
    private int FrameIndexAt(int time)
    {
        if (Empty)
        {
            return -1;
        }

        var num = 1;
        while (num < _keyFrames.Count)
        {
            if (_keyFrames[num].time > time)
            {
                return num - 1;
            }

            num++;
        }

        int result = _keyFrames.Count - 1;
        GC.KeepAlive(this);
        return result;
    }

    /// <summary>
    /// The keyframes around the given time: framesBefore of them up to and including the one at or
    /// before the time, then framesAfter following ones, e.g. 2 and 2 give the four frames of a
    /// Catmull-Rom segment. Indices past either end repeat the end frame, or wrap around when
    /// looping. Throws on an empty track.
    /// </summary>
    private Frame[] SurroundingFrames(int time, int framesBefore, int framesAfter, bool loop)
    {
        int count = _keyFrames.Count;
        if (count == 0)
        {
            throw new Exception("Track is empty");
        }

        int current = FrameIndexAt(time);
        var frames = new Frame[framesBefore + framesAfter];
        for (int i = 0; i < frames.Length; i++)
        {
            // With 2 before and 2 after, current index 1 yields indices 0, 1, 2, 3.
            int index = current - framesBefore + 1 + i;
            // Looping wraps with a double modulo so negative indices count from the end, e.g. -1
            // with four frames gives 3; otherwise indices are clamped to the first or last frame.
            index = loop ? ((index % count) + count) % count : Math.Min(Math.Max(index, 0), count - 1);
            frames[i] = _keyFrames[index];
        }

        return frames;
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseFrames();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }
}

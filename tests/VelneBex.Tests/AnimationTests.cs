using System;
using System.Reflection;
using VelneBex;
using VelneBex.Animation;
using Xunit;

namespace VelneBex.Tests
{
    public class AnimationTests
    {
        // A turn about z by the angle (points are row vectors: row 0 is the image of the x axis)
        // with the rows scaled by s, then moved by t.
        static Matrix4 TurnZ(double degrees, double s, Vec3 t)
        {
            double a = degrees * Math.PI / 180.0, c = Math.Cos(a) * s, n = Math.Sin(a) * s;
            return Matrix4.TransformationToCoordinateSystem(new Vec3(c, n, 0), new Vec3(-n, c, 0), new Vec3(0, 0, s), t);
        }

        static void Equal(Matrix4 expected, Matrix4 actual)
        {
            for (int i = 0; i < 16; i++)
                Assert.True(Math.Abs(expected[i] - actual[i]) < 1e-9, $"[{i}]: {expected[i]} != {actual[i]}");
        }

        [Fact]
        public void TwoFrameBlendTurnsScalesAndMovesHalfway()
        {
            Matrix4 from = Matrix4.Identity, to = TurnZ(90, 3, new Vec3(10, 0, 0));
            Equal(TurnZ(45, 2, new Vec3(5, 0, 0)), Interpolator.interpolate(0.5f, from, to));
            Equal(from, Interpolator.interpolate(0f, from, to));
            Equal(to, Interpolator.interpolate(1f, from, to));
        }

        [Fact]
        public void TwoFrameBlendTakesTheShorterArcAndKeepsMirroring()
        {
            // 350° is -10°: halfway from 10° is 0°, not 180°.
            Equal(TurnZ(0, 1, Vec3.Zero), Interpolator.interpolate(0.5f, TurnZ(10, 1, Vec3.Zero), TurnZ(350, 1, Vec3.Zero)));
            Matrix4 mirror = TurnZ(30, 1, new Vec3(1, 2, 3));
            mirror[0] = -mirror[0]; mirror[1] = -mirror[1];
            Equal(mirror, Interpolator.interpolate(0.25f, mirror, mirror));
        }

        [Fact]
        public void DegenerateMatricesBlendElementWise()
        {
            Matrix4 half = Interpolator.interpolate(0.5f, Matrix4.Zero, Matrix4.Identity);
            for (int i = 0; i < 16; i++)
                Assert.Equal(Matrix4.Identity[i] * 0.5, half[i], 12);
        }

        [Fact]
        public void FourFrameBlendFollowsTheCurveAndTurnsBetweenTheInnerFrames()
        {
            Matrix4 m0 = TurnZ(0, 1, new Vec3(0, 0, 0)), m1 = TurnZ(0, 1, new Vec3(10, 0, 0));
            Matrix4 m2 = TurnZ(90, 1, new Vec3(20, 0, 0)), m3 = TurnZ(90, 1, new Vec3(30, 0, 0));
            Equal(TurnZ(45, 1, new Vec3(15, 0, 0)), Interpolator.interpolate(0.5f, m0, m1, m2, m3));
            Equal(m1, Interpolator.interpolate(0f, m0, m1, m2, m3));
            Equal(m2, Interpolator.interpolate(1f, m0, m1, m2, m3));
            // Uneven neighbours bend the path: 0, 10, 20, 60 at t = 0.5 give 0.5 * (20 + 20*0.5 - 30*0.25 + 30*0.125).
            Matrix4 far = TurnZ(90, 1, new Vec3(60, 0, 0));
            Assert.Equal(13.125, Interpolator.interpolate(0.5f, m0, m1, m2, far)[12], 9);
        }

        [Fact]
        public void PerspectiveViewerFramesStayPerspectiveWithTheirFovWhenBlendedAndCloned()
        {
            Func<Frame, double> fov = f => (double)typeof(ViewerFrame).GetField("FOV", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
            var track = new Track();
            track.Append(new ViewerFrame(0, Matrix4.Identity, 1.0, ViewerCamera.ViewMode.Perspective, 30, Vec3.Zero));
            track.Append(new ViewerFrame(100, TurnZ(90, 1, Vec3.Zero), 1.0, ViewerCamera.ViewMode.Perspective, 90, Vec3.Zero));
            // The cotangents 3.732 and 1 blend to 2.366: 45.8 degrees.
            var mid = (ViewerFrame)track.FrameAt(50);
            var half = (ViewerFrame)Frame.Interpolate(0.5f, track.FirstFrame, track.LastFrame);
            var clone = (ViewerFrame)mid.Clone();
            foreach (ViewerFrame frame in new[] { mid, half, clone })
            {
                Assert.Equal(ViewerCamera.ViewMode.Perspective, frame.ViewMode);
                Assert.Equal(45.8, fov(frame), 1);
            }
        }

        [Fact]
        public void TrackKeepsItsFramesInTimeOrderAndMovesFramesItSharesWithItsTransitionOnce()
        {
            Func<int, ViewerFrame> at = t => new ViewerFrame(t, Matrix4.Identity, 1.0);
            var track = new Track();
            track.Append(at(100));
            track.Append(at(200));
            track.Insert(50, at(0));
            Assert.Equal(50, track.FirstFrame.time);
            // The transition keeps the old frames in a copy of the track that shares them.
            track.AppendWithTransition(150, 50, at(0), 100);
            Matrix4 move = TurnZ(0, 1, new Vec3(1, 0, 0));
            Assert.Equal(4, track.PremultiplyViewMatrix(move));
            Equal(move, ((ViewerFrame)track.FirstFrame).ViewMatrix);
        }

        [Fact]
        public void LoopingPlayerRetiresAnAnimationWithoutDurationOncePerFrame()
        {
            var animation = new VelneBex.Animation.Animation();
            int finished = 0;
            animation.FinishedPlayingEvent += (a, looping) => finished++;
            var player = new Player { Loop = true };
            player.Enqueue(animation);
            player.Play();
            var render = System.Threading.Tasks.Task.Run(() => player.RenderFrames(1000));
            Assert.True(render.Wait(5000), "RenderFrames did not return");
            Assert.Equal(1, finished);
            Assert.True(player.IsPlaying());
        }
    }
}

using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using VelneBex;
using Xunit;

namespace VelneBex.Tests
{
    public class ToolsTests
    {
        /// <summary>A decoded JPEG carrying the EXIF orientation tag (0x0112).</summary>
        static Bitmap WithOrientation(byte orientation)
        {
            var stream = new System.IO.MemoryStream();
            using (var bmp = new Bitmap(4, 2))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.Blue);
                    g.FillRectangle(Brushes.Red, 0, 0, 2, 2);
                }
                bmp.Save(stream, ImageFormat.Jpeg);
            }
            var result = new Bitmap(stream);
            var prop = (PropertyItem)FormatterServices.GetUninitializedObject(typeof(PropertyItem));
            prop.Id = 0x0112;
            prop.Type = 3;
            prop.Len = 2;
            prop.Value = new byte[] { orientation, 0 };
            result.SetPropertyItem(prop);
            return result;
        }

        [Fact]
        public void ExifOrientationIsAppliedAndRemoved()
        {
            using (var bmp = WithOrientation(6))
            {
                Assert.Equal(90, ImageTools.AdjustImageOrientationAccordingEXIFMeta(bmp));
                Assert.Equal(new Size(2, 4), bmp.Size);
                Assert.True(bmp.GetPixel(1, 0).R > 150 && bmp.GetPixel(1, 3).B > 150);
                // The tag is gone, so a second call leaves the image alone.
                Assert.Equal(0, ImageTools.AdjustImageOrientationAccordingEXIFMeta(bmp));
            }
            using (var bmp = WithOrientation(2))
            {
                Assert.Equal(-360, ImageTools.AdjustImageOrientationAccordingEXIFMeta(bmp));
                Assert.True(bmp.GetPixel(3, 0).R > 150 && bmp.GetPixel(0, 0).B > 150);
            }
            using (var bmp = new Bitmap(3, 1))
                Assert.Equal(0, ImageTools.AdjustImageOrientationAccordingEXIFMeta(bmp));
        }

        [Fact]
        public void SharedCountersAndWeakReferences()
        {
            InterlockedInteger counter = 5;
            Assert.Equal(6, counter.Increment());
            InterlockedInteger copy = counter;
            copy.Increment();
            Assert.Equal(6, (int)counter);
            Assert.True(counter < copy);
            counter.set(int.MaxValue);
            Assert.Equal(int.MinValue, counter.Increment());

            WeakReferenceT<string> none = null;
            Assert.Null((string)none);
            string target = new string('a', 3);
            Assert.Same(target, (string)new WeakReferenceT<string>(target));
        }
    }
}

using System;

namespace VelneBex
{
    /// <summary>
    /// This is a class containing one preset of DICOM image level and window width settings
    /// </summary>
    [Serializable()]
    public class DicomWindow
    {
        private double center;			// center of the window
        private double width;				// width of the window
        private String explanation;


        public DicomWindow(double center, double width, String explanation)
        {
            this.center = center;		// center of the window
            this.width = width;				// width of the window
            this.explanation = explanation;
        }

        public double Min
        {
            get
            {
                return (center - width * 0.5);
            }
            set
            {
                // Moves only the lower edge and keeps Max fixed. For example, with center 40 and
                // width 400, setting Min to -100 gives center 70 and width 340.
                double min_0 = center - width * 0.5;
                double difference = value - min_0;
                center = (center + difference * 0.5);
                width = (width - difference);
            }
        }

        public double Max
        {
            get
            {
                // Max is inclusive, hence the -1. For example center 40 and width 400 give Min
                // -160 and Max 239.
                return width * 0.5 + center - 1.0;
            }
            set
            {
                double max_0 = width * 0.5 + center - 1.0;
                double difference = value - max_0;
                // Moves only the upper edge and keeps Min fixed, by shifting the center half the
                // distance and widening by the full distance.
                center = (center + difference * 0.5);
                width = (width + difference);
            }
        }

        public double Width
        {
            get
            {
                return width;
            }
        }

        public String Explanation
        {
            get
            {
                return explanation;
            }
        }

        /// <summary>
        /// Maps lambda from 0 to 1 across the window: 0 gives Min, 0.5 gives the center and 1 gives
        /// Max + 1.
        /// </summary>
        public double Lerp(double lambda)
        {
            return width * (lambda - 0.5) + center;
        }
    }

}

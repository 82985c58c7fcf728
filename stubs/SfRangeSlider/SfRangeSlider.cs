// Stand-in for Syncfusion.SfRangeSlider.XForms, which is not served here. Only the members
// TelvoRio's settings page uses: each change of RangeStart or RangeEnd raises RangeChanging
// with the new range, as the user's drag of a thumb does.
using System;
using Xamarin.Forms;

namespace Syncfusion.SfRangeSlider.XForms
{
    public enum SnapsTo { StepValues }

    public enum TickPlacement { TopLeft }

    public enum Orientation { Horizontal }

    public class SfRangeSlider : View
    {
        double rangeStart;
        double rangeEnd;

        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public bool ShowValueLabel { get; set; }
        public bool ShowRange { get; set; }
        public SnapsTo SnapsTo { get; set; }
        public TickPlacement TickPlacement { get; set; }
        public Orientation Orientation { get; set; }

        public double RangeStart
        {
            get { return rangeStart; }
            set
            {
                if (rangeStart == value)
                    return;
                rangeStart = value;
                RangeChanging?.Invoke(this, new RangeEventArgs { Start = rangeStart, End = rangeEnd });
            }
        }

        public double RangeEnd
        {
            get { return rangeEnd; }
            set
            {
                if (rangeEnd == value)
                    return;
                rangeEnd = value;
                RangeChanging?.Invoke(this, new RangeEventArgs { Start = rangeStart, End = rangeEnd });
            }
        }

        public event EventHandler<RangeEventArgs> RangeChanging;
    }

    public class RangeEventArgs : EventArgs
    {
        public double Start { get; set; }
        public double End { get; set; }
    }
}

/*
 * Computes a measured size for a Xamarin.Forms view from either a fixed aspect ratio or
 * percentages of the layout constraints. When neither applies, it falls back to the base
 * measurement. AspectImage and AspectFrame each hold an AspectView bound to themselves. They route
 * their OnMeasure through it and pass the base class's own measurement as the fallback.
 */
using NordaLix.Utils;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public class AspectView
    {
        /// <summary>
        /// Ratios are width divided by height, so OnMeasure derives height as width / ratio;
        /// ASPECT_16BY9 is about 1.778.
        /// </summary>
        public const double ASPECT_16BY9 = 16.0 / 9.0;
        public const double ASPECT_6BY4 = 6.0 / 4.0;
        public const double ASPECT_4BY6 = 4.0 / 6.0;
        public const double ASPECT_SQUARE = 1.0;
        
        public View View { get; set; }
        protected double aspectratio;
        protected double percentagewidth;
        protected double percentageheight;

        public double AspectRatio
        {
            get => aspectratio;
            set => aspectratio = value;
        }

        public double PercentageWidth
        {
            get => percentagewidth;
            set => percentagewidth = value;
        }

        public double PercentageHeight
        {
            get => percentageheight;
            set => percentageheight = value;
        }

        public AspectView(View view)
        {
            View = view;
        }

        /// <summary>
        /// Chooses one of three modes: percentage-only when AspectRatio is 0, width-driven when
        /// PercentageWidth and the width constraint are non-zero, and height-driven otherwise. Any
        /// mode whose inputs are missing returns the incoming size untouched. For example, ratio
        /// 16/9 with PercentageWidth 100 and widthConstraint 320 gives width 320 and height 180.
        /// </summary>
        public SizeRequest OnMeasure(double widthConstraint, double heightConstraint, SizeRequest size)
        {
            double width = widthConstraint;
            double height = heightConstraint;
            if (AspectRatio == 0)
            {
                if (PercentageWidth == 0 || PercentageHeight == 0)
                {
                    return (size);
                }

                // A non-positive constraint falls back to the base request, so 50% of a 400
                // constraint gives 200, but a 0 constraint keeps the measured width.
                width = widthConstraint > 0
                    ? PercentageWidth * widthConstraint / 100
                    : size.Request.Width;
                height = heightConstraint > 0
                    ? PercentageHeight * heightConstraint / 100
                    : size.Request.Height;
            }
            else if (PercentageWidth != 0 && widthConstraint != 0)
            {
                width = PercentageWidth * widthConstraint / 100;
                height = (width / AspectRatio);
            }
            else if (PercentageHeight != 0 && heightConstraint != 0)
            {
                height = PercentageHeight * heightConstraint / 100;
                width = (height * AspectRatio);
            }
            else
            {
                return (size);
            }

            // The computed size is used only when MathUtils.HasValue accepts both values; each is
            // first raised to the view's minimum request.
            if (MathUtils.HasValue(width) && MathUtils.HasValue(height))
            {
                width = width < View.MinimumWidthRequest ? View.MinimumWidthRequest : width;
                height = height < View.MinimumHeightRequest ? View.MinimumHeightRequest : height;
                return (new SizeRequest(new Size(width, height)));
            }

            return (size);
        }
    }

    public class AspectImage : Image
    {
        public AspectView AspectView;

        public AspectImage()
        {
            AspectView = new AspectView(this);
        }
        
        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            return (AspectView.OnMeasure(widthConstraint, heightConstraint, base.OnMeasure(widthConstraint, heightConstraint)));
        }
    }
    
    public class AspectFrame : Frame
    {
        public AspectView AspectView;

        public AspectFrame()
        {
            AspectView = new AspectView(this);
        }
        
        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            return (AspectView.OnMeasure(widthConstraint, heightConstraint, base.OnMeasure(widthConstraint, heightConstraint)));
        }
    }
}

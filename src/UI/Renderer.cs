/*
 * Renderers turn an item into a Xamarin.Forms view and report through CanRender how well they fit,
 * which the registry uses to pick one; by default the score is just Priority, whatever the item.
 * IconCellRenderer builds a cell from components: a text block and an image sit in a wrap
 * component inside a cell component. Each component stores its renderer and design and builds its
 * view lazily on the first read of View, so its properties must be set before that read; later
 * changes do not reach the built view.
 */
using System;
using NordaLix.Api;
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public abstract class Renderer
    {
        /// <summary>
        /// A renderer scoring this still loses to any score of 0 or more, but the registry returns
        /// it when nothing scores higher.
        /// </summary>
        public const long NONE = -1; // cannot render, below every priority

        /// <summary>
        /// Every renderer starts at 1, so without overrides all tie and the earliest pool entry
        /// wins.
        /// </summary>
        public long Priority { get; set; } = 1;
        
        /// <summary>
        /// -1 stands for no list index, as used outside lists.
        /// </summary>
        public long CanRender(Item item) { return CanRender(item, -1); }
        public virtual long CanRender(Item item, long index) { return Priority; }

        public View Render(Item item, Parent parent, Page page, Design design) { return Render(item, parent, page, design, -1); }
        public abstract View Render(Item item, Parent parent, Page page, Design design, long index);
    }

    public abstract class CellRenderer : Renderer
    {
        
    }

    public class IconCellRenderer : ImageCellRenderer
    {
        public float height = 100f;

        protected float tabletscale = 1.5f;

        /// <summary>
        /// Scaled by TabletScale only when ImageAspect is positive; the constructor sets
        /// ImageAspect to 0, so by default Height stays 100 on every device. With a positive aspect
        /// on a large device it becomes 100 * 1.5 = 150.
        /// </summary>
        public virtual float Height
        {
            get { return height * (ImageAspect > 0 ? TabletScale : 1); }
            set { height = value; }
        }

        protected float imagewidth = 160f;
        
        /// <summary>
        /// Returns tabletscale only on large devices and 1 elsewhere, so setting it changes nothing
        /// on small screens.
        /// </summary>
        public float TabletScale
        {
            get { return Xamarin.PlatformUtilsInterface.IsLarge() ? tabletscale : 1; }
            set { tabletscale = value; }
        }

        /// <summary>
        /// 160 on small devices and 160 * 1.5 = 240 on large ones with the default scale.
        /// </summary>
        public virtual float ImageWidth
        {
            get { return TabletScale * imagewidth; }
            set { imagewidth = value; }
        }

        public IconCellRenderer() { ImageAspect = 0; }
        
        public override View Render(Item item, Parent parent, Page page, Design design, long index)
        {
            TextComponent textComponent = new TextComponent(this, design) { Title = item.Title, Body = GetBody(item, design), TitleLines = TitleLines, BodyLines = BodyLines, Cell = true };
            ImageComponent iconComponent = new ImageComponent(this, design) { Url = item.Icon, Width = ImageWidth, AspectRatio = ImageAspect, Corners = Corners };
            // The wrap height subtracts the design's top and bottom cell margins from the cell
            // height, e.g. Height 100 with margins 8 and 8 leaves 84 for image and text.
            WrapComponent textWrapper = new WrapComponent(this, design) { Image = iconComponent, Body = textComponent, Height = Height - design.CellMargin.Top - design.CellMargin.Bottom };
            CellComponent cell = new CellComponent(this, design) { Child = textWrapper, Height = Height };

            return cell.View;
        }
    }

    public class TextComponent : Component
    {
        public Label TitleLabel { get; set; }
        public Component BodyLabel { get; set; }

        public string Title { get; set; }
        public string Body { get; set; }
        public bool Cell { get; set; }

        // get 0 for auto or -1 for default
        protected int titlelines = Design.FROMDESIGN;

        public int TitleLines
        {
            get
            {
                if (titlelines != Design.FROMDESIGN) // Priority to local lines set -> else -> Design set | Cell Style (smaller Text) | Title Style (Label Component)
                    return titlelines;
                
                // Decided at read time, so Cell set after construction, as in object initializers,
                // still selects the cell line counts.
                return Cell ? Design.CellTitleLines : Design.TitleLines;
            }
            set { titlelines = value; }
        }

        protected int bodylines = Design.FROMDESIGN;

        public int BodyLines
        {
            get
            {
                if (bodylines != Design.FROMDESIGN) // Priority to local lines set -> else -> Design set | Cell Style (smaller Text) | Body Style (Label Component)
                    return bodylines;
                
                return Cell ? Design.CellBodyLines : Design.BodyLines;
            }
            set { bodylines = value; }
        }

        public bool Hyperlink { get; set; }
        public Parent Parent { get; set; }
        public Font TitleFont { get; set; }
        public Font BodyFont { get; set; }

        /// <summary>
        /// Runs after the base constructor, so Design is already set; the fonts default to the
        /// design's cell fonts even when Cell is later left false.
        /// </summary>
        public TextComponent(Renderer renderer, Design design) : base(renderer, design)
        {
            TitleFont = Design.CellTitleFont;
            BodyFont = Design.CellBodyFont;
            TitleLines = Design.FROMDESIGN;
            BodyLines = Design.FROMDESIGN;
        }

        public static double DEFAULTLINEHEIGHT = 1.4;
        
        public static string GetTitle(string title, Design design)
        {
            // UPPER and LOWER change the case of the whole title; any other setting leaves it as
            // given.
            if (design.TitleCase == Design.UPPER)
                return title.ToUpper();
            else if (design.TitleCase == Design.LOWER)
                return title.ToLower();
            
            return title;
        }

        public override View CreateView()
        {
            TitleLabel = new Label { Text = GetTitle(Title, Design), TextColor = Design.TitleColor, Font = TitleFont, FontFamily = Cell ? Design.CellTitleFontFamily : Design.TitleFontFamily };
            SetLines(TitleLines, TitleLabel);

            BodyLabel = new LabelComponent(Renderer, Design) { Parent = Parent };
            // The body comes from a LabelComponent and is cast to AdvancedLabel, so that
            // component's view must be one; Hyperlink then decides between HtmlText and plain
            // Text.
            Xamarin.AdvancedLabel bodyLabel = (Xamarin.AdvancedLabel)BodyLabel.CreateView();

            bodyLabel.Font = BodyFont;
            bodyLabel.FontFamily = Design.BodyFontFamily;
            if (!Hyperlink)
                bodyLabel.Text = Body;
            else
                bodyLabel.HtmlText = Body;

            SetLines(BodyLines, bodyLabel);

            if (BodyLines > 0)
            {
                // Fixes the body height to its line count, e.g. 2 lines at size 14 with LineHeight
                // 1 give 2 * 14 * 1.4 * 1 = 39.2; auto (0) and default (negative) leave the height
                // free.
                bodyLabel.HeightRequest = BodyLines * BodyFont.FontSize * DEFAULTLINEHEIGHT * Design.LineHeight;
            }

            StackLayout textStack = new StackLayout { HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.StartAndExpand, BackgroundColor = Design.TextBackgroundColor, Padding = Design.TextMargin, Spacing = 0 };
            textStack.Children.Add(TitleLabel);
            textStack.Children.Add(bodyLabel);
            return textStack;
        }

        /// <summary>
        /// Only a positive count limits the lines and truncates the end; 0 and negative values
        /// leave the label as it was.
        /// </summary>
        public static void SetLines(int lines, Label label)
        {
            // -1 = default, 0 = auto
            if (lines > 0) // 1 Line WrapMode kills Visual Structure if cut off while templating
            {
                label.MaxLines = lines;
                label.LineBreakMode = LineBreakMode.TailTruncation;
            }
        }
    }
    
    public class WrapComponent : Component
    {
        public Component Image { get; set; }
        public Component Body { get; set; }

        public double Height { get; set; }
        
        public WrapComponent(Renderer renderer, Design design) : base(renderer, design) { }

        public override View CreateView()
        {
            // Reading Image.View and Body.View builds those components now if they were not built
            // yet. Height 0 stacks image above text with free height; any other value sets that
            // height request and places them side by side, image first.
            StackLayout wrapper = new StackLayout { BackgroundColor = Design.WrapBackgroundColor, Padding = Design.WrapMargin, IsClippedToBounds = true };
            
            if(Image != null)
                wrapper.Children.Add(Image.View);
            
            if(Body != null)
                wrapper.Children.Add(Body.View);

            if (Height == 0)
                wrapper.Orientation = StackOrientation.Vertical;
            else
            {
                wrapper.HeightRequest = Height;
                wrapper.Orientation = StackOrientation.Horizontal;
            }
            
            return wrapper;
        }
    }
    
    public class ImageComponent : Component
    {
        public string Url { get; set; }
        public double Width { get; set; }
        
        public double Height { get; set; } = -1; // Default No Height
        
        public double AspectRatio { get; set; }

        public float Corners { get; set; } = -1; // Default -1

        public ImageComponent(Renderer renderer, Design design) : base(renderer, design) { }

        public override View CreateView()
        {
            View content;
            
            // A blank URL yields a transparent frame, so the slot keeps its place in the layout
            // without loading an image.
            if (Utils.StringUtils.Blank(Url))
            {
                content = new Frame { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, BackgroundColor = Color.Transparent, BorderColor = Color.Transparent };
            }
            else
            {
                content = new Image { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill, Source = NordaLix.GetImage(Url), Aspect = Aspect.AspectFill, BackgroundColor = Color.Transparent };
            }
            
            // A negative Corners takes the design's radius; clipping makes the radius cut the
            // image content.
            AspectFrame aspectFrame = new AspectFrame { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start, CornerRadius = Corners < 0 ? Design.ImageCorners : Corners, Padding = 0, Margin = 0, HasShadow = false, BackgroundColor = Color.Transparent, BorderColor = Color.Transparent, IsClippedToBounds = true, Content = content };
            
            // Only a positive ratio is applied; 0 leaves the aspect view's ratio unset.
            if (AspectRatio > 0)
                aspectFrame.AspectView.AspectRatio = AspectRatio; // Use for Main Image
            
            // Modes are checked in order: full parent width when Width is 0 and Height negative
            // (the default), full parent height when Width is negative and Height 0, then a fixed
            // width if positive, then a fixed height. Width wins when both are positive, and Width
            // 0 with Height 0 matches no branch and sets no size. IconCellRenderer passes
            // ImageWidth with the default Height, so it takes the fixed-width branch.
            if ((Width == 0) && (Height < 0)) // Auto Width (Parent size)
            {   
                aspectFrame.AspectView.PercentageWidth = 100;
                
                // With no ratio the content is set to fill and expand vertically instead.
                if(AspectRatio == 0)
                    content.VerticalOptions = LayoutOptions.FillAndExpand;
            
            }
            else if ((Width < 0) && (Height == 0)) // Auto Height (Parent size)
            {
                aspectFrame.AspectView.PercentageHeight = 100;
                
                if(AspectRatio == 0)
                    content.HorizontalOptions = LayoutOptions.FillAndExpand;
            
            }
            else if (Width > 0) // Width set (Request)
            {
                aspectFrame.WidthRequest = Width;
                aspectFrame.MinimumWidthRequest = Width;

                aspectFrame.AspectView.PercentageWidth = 100;
            }
            else if(Height > 0) // Height set (Request)
            {
                aspectFrame.HeightRequest = Height;
                aspectFrame.MinimumHeightRequest = Height;

                aspectFrame.AspectView.PercentageHeight = 100;
            }
            
            return aspectFrame;
        }
    }


    public abstract class Component
    {
        protected Renderer Renderer { get; set; }
        protected Design Design { get; set; }

        protected View view;
        
        /// <summary>
        /// Built on the first read and cached; setting the protected view field back to null makes
        /// the next read build again.
        /// </summary>
        public View View
        {
            get
            {
                if (view == null)
                    view = CreateView();

                return view;
            }
        }

        public Component(Renderer renderer, Design design)
        {
            Renderer = renderer;
            Design = design;
        }
        public abstract View CreateView();
    }
}

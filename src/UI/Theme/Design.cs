/*
 * Holds the theme settings that renderers read: integer mode constants, plus per-instance colors,
 * fonts, margins, corners, line counts and display modes. LightTheme and DarkTheme subclass it and
 * only change colors in their constructors, keeping every other default.
 */
using System;
using Font = Xamarin.Forms.Font;
using Xamarin.Forms;

namespace NordaLix.UI.Theme
{
    public class Design
    {
        /// <summary>
        /// Shares the value 0 with NONE, NO and LOWER, so these constants can be told apart only by
        /// the property they are used with.
        /// </summary>
        public static int ALLLINES = 0;

        /// <summary>
        /// FROMDESIGN (-1) is the sentinel that renderer settings use to defer to the Design value,
        /// as in ImageCellRenderer.Summary and SimpleHeaderRenderer.Hyperlink.
        /// </summary>
        public static int FROMDESIGN = -1;
        /// <summary>
        /// These values are ordered, and renderers compare them numerically: SimpleHeaderRenderer
        /// shows the owner when PageBody is greater than OWNER, so OWNERDATE and ALL both include
        /// it.
        /// </summary>
        public static int NONE = 0;
        public static int DESCRIPTION = 1;
        public static int OWNER = 2;
        public static int OWNERDATE = 3;
        public static int ALL = 4;

        public static int NO = 0;
        public static int YES = 1;

        public static int LOWER = 0;
        public static int DEFAULT = 1;
        public static int UPPER = 2;

        //TITLE

        public Color TitleColor { get; set; }
        public String TitleFontFamily { get; set; }
        /// <summary>
        /// Default sizes come from Device.GetNamedSize when each Design is constructed: Large for
        /// titles, Medium for body and cell titles, and Small for cell bodies.
        /// </summary>
        public Font TitleFont { get; set; } = Font.BoldSystemFontOfSize(Device.GetNamedSize(NamedSize.Large, typeof(Label)));
        public TextDecorations TitleDecoration { get; set; }
        public int TitleLines { get; set; } = 2;

        //BODY

        public Color BodyColor { get; set; }
        public String BodyFontFamily { get; set; }
        public Font BodyFont { get; set; } = Font.SystemFontOfSize(Device.GetNamedSize(NamedSize.Medium, typeof(Label)));
        public TextDecorations BodyDecoration { get; set; }
        public int BodyLines { get; set; } = ALLLINES;

        //LINK

        public Color LinkColor { get; set; } = Color.FromHex("#3498db");
        public TextDecorations LinkDecoration { get; set; }

        //CELL

        public String CellTitleFontFamily { get; set; }
        public Font CellTitleFont { get; set; } = Font.BoldSystemFontOfSize(Device.GetNamedSize(NamedSize.Medium, typeof(Label)));
        public int CellTitleLines { get; set; } = 1;

        public Font CellBodyFont { get; set; } = Font.SystemFontOfSize(Device.GetNamedSize(NamedSize.Small, typeof(Label)));
        public int CellBodyLines { get; set; } = 3;
        public float LineHeight { get; set; } = 1;

        //ACTION

        public Color BarColor { get; set; }
        public Color BarTextColor { get; set; }
        public String BarFontFamily { get; set; }

        public Color NavBackgroundColor { get; set; }

        public Color TabsColor { get; set; } = Color.Black;

        public Color BodyBackgroundColor { get; set; } = Color.White;


        public Color CellBackgroundColor { get; set; }

        public Thickness CellMargin { get; set; } = new Thickness(5,5);
        public float ImageCorners { get; set; }

        /// <summary>
        /// With the default OWNERDATE, ImageCellRenderer cells show the owner and the relative date
        /// on two lines.
        /// </summary>
        public int CellBody { get; set; } = OWNERDATE;
        /// <summary>
        /// With the default ALL, SimpleHeaderRenderer shows the title, owner, date and body on
        /// single-item pages.
        /// </summary>
        public int PageBody { get; set; } = ALL;
        /// <summary>
        /// With the default YES, page bodies are set as HTML text.
        /// </summary>
        public int Hyperlink { get; set; } = YES;

        //CARD

        public Color WrapBackgroundColor { get; set; }
        public Thickness WrapMargin { get; set; } = new Thickness(0,0);
        public float WrapCorners { get; set; }

        public Color TextBackgroundColor { get; set; }
        public Thickness TextMargin { get; set; } = new Thickness(0, 0);
        public float TextCorners { get; set; }

        public Color ButtonColor { get; set; } 
        public Color ButtonTextColor { get; set; }

        public int TitleCase { get; set; } = DEFAULT;


        public SeparatorVisibility SeparatorVisibility { get; set; } = SeparatorVisibility.None;
    }

    public class LightTheme : Design
    {
        public LightTheme() {
            TitleColor = Color.FromHex("#222222");
            ButtonColor = Color.FromHex("#CCCCCC");
            CellBackgroundColor = Color.White;
        }
    }

    public class DarkTheme : Design
    {
        public DarkTheme()
        {
            BarColor = Color.FromHex("#292929");
            TabsColor = Color.FromHex("#090909");
            NavBackgroundColor = Color.FromHex("#292929");
            // Transparent here also carries into the embed wrapper and the swipe header row, since
            // both use BodyBackgroundColor.
            BodyBackgroundColor = Color.Transparent;
            BarTextColor = Color.FromHex("#FFFFFF");
            TitleColor = Color.FromHex("#FAFAFA");
            BodyColor = Color.FromHex("#EEEEEE");
            ButtonColor = Color.FromHex("#333333");
            ButtonTextColor = Color.FromHex("CCCCCC");
        }
    }


}

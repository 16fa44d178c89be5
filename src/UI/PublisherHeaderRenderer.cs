/*
 * Builds the header for AppPublisher items. The header is a centered column of fixed Width that
 * holds the item's body text and the publisher's buttons, laid out two per row. Its constructor
 * sets the shared StaticHeader flag to false. As a result, HeaderRenderer.RenderAdditional stacks
 * this header above the content instead of Render returning it alone.
 */
using System;
using System.Collections.Generic;
using NordaLix.Api;
using NordaLix.Api.iTunes;
using NordaLix.UI.Theme;
using NordaLix.Utils;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public class PublisherHeaderRenderer : HeaderRenderer
    {
        public int Width { get; set; } = 320;
        public int Margin { get; set; } = 10;

        public PublisherHeaderRenderer()
        {
            // StaticHeader is static, so constructing this renderer switches every HeaderRenderer
            // to the combined header-plus-content layout from then on.
            StaticHeader = false;
        }

        public override long CanRender(Item item, long index)
        {
            return item is AppPublisher ? Priority : NONE;
        }

        public override View GetHeaderView(Item item, Parent parent, Page page, Design design)
        {
            // The outer stack expands across the available width and centers the fixed-width inner
            // stack inside it.
            var parentStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent,
            };
            var stack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = Width,
                BackgroundColor = Color.Transparent
            };
            parentStack.Children.Add(stack);
            // The body label is skipped when the body is blank, leaving only the buttons.
            if (!StringUtils.Blank(item.Body))
            {
                var label = new Label
                {
                    Text = item.Body,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    BackgroundColor = Color.Transparent,
                    TextColor = design.TitleColor,
                    Margin = new Thickness(10, 10, 10, 10)
                };
                stack.Children.Add(label);
            }
            if (item is AppPublisher)
            {
                var publisher = (AppPublisher)item;
                StackLayout inner = null;
                // Buttons are paired by row. When inner is null, a new row starts with this button
                // at its start. Otherwise the button is added at the row's end and inner is reset,
                // so the next button opens a new row. With three buttons A, B and C the rows are
                // [A, B] and [C].
                foreach (KeyValuePair<String, EventHandler> button in publisher.Buttons)
                {
                    var keyButton = UIUtils.Button(button.Key, design);
                    keyButton.WidthRequest = 120;
                    // First button gets a right margin and second a left margin, so a full row has
                    // two 120-wide buttons with a 2×Margin (20) gap between them, which is 260
                    // within the default Width of 320.
                    keyButton.Margin = inner == null ? new Thickness(0, 0, Margin, 0) : new Thickness(Margin, 0, 0, 0);
                    keyButton.HorizontalOptions = inner == null ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
                    // Each button's Clicked event runs the handler stored as the value of its
                    // entry in publisher.Buttons.
                    keyButton.Clicked += button.Value;
                        
                    if (inner == null)
                    {
                        inner = new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Start,
                            Margin = new Thickness(0, Margin, Margin, Margin)
                        };
                        stack.Children.Add(inner);
                        inner.Children.Add(keyButton);
                    }
                    else
                    {
                        inner.Children.Add(keyButton);
                        inner = null;
                    }
                }
            }

            return parentStack;
        }
    }
}

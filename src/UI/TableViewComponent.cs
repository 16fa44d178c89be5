/*
 * Builds a list page as a vertical StackLayout with an optional header above an AdvancedTableView;
 * the header is a search bar for search items or the view from the item's content renderer. The
 * table root holds an optional section from the content renderer's RenderAdditional and then
 * ChildSection, with one ItemCell per child that has a cell renderer. Count is the running index
 * handed to the cell renderer lookup. Clear resets it, infinite scroll appends cells without
 * resetting it, and searches replace the cells. Tapping a cell opens its item.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NordaLix.Api;
using NordaLix.UI.Theme;
using NordaLix.Xamarin;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public class TableViewComponent : Component
    {
        /// <summary>
        /// Keeps the item on the cell so the tap handler can recover it from the event sender.
        /// </summary>
        public class ItemCell : ViewCell
        {
            public Item Item { get; set; }

            public ItemCell(Item item)
            {
                Item = item;
            }
        }

        /// <summary>
        /// Counts only cells actually rendered, so a child with no cell renderer uses no index: for
        /// children A, B, C where B has none, A gets 0 and C gets 1.
        /// </summary>
        public int Count
        {
            get;
            set;
        }

        public Item Item
        {
            get;
            set;
        }

        public Parent Parent
        {
            get;
            set;
        }

        public Page Page
        {
            get;
            set;
        }

        /// <summary>
        /// Created by CreateView; AddCells writes into it, so AddCells must run after CreateView.
        /// </summary>
        public TableSection ChildSection
        {
            get;
            set;
        }

        public EventHandler OnClick { get; set; }

        /// <summary>
        /// Reads Item, so Item must be set before this is used.
        /// </summary>
        public bool IsSearch
        {
            get
            {
                return Item.IsSearch;
            }
        }

        public int ShowSeperators { get; set; } = Design.FROMDESIGN;

        public TableViewComponent(Renderer renderer, Design design) : base(renderer, design)
        {
            // Only ItemCell taps are wired to this handler, so the cast holds; it opens the item
            // with the design passed to this constructor.
            OnClick = async delegate (object sender, EventArgs e)
            {
                ItemCell itemCell = (ItemCell)sender;
                await NordaLix.Open(itemCell.Item, Parent, design);
            };
        }

        public override View CreateView()
        {
            try
            {
                StackLayout layout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    BackgroundColor = Color.Transparent,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                TableRoot root = new TableRoot();
                // Records whether anything sits above the table; this later decides whether the
                // table expands from the end or fills the layout.
                bool hasHeader = false;

                    if (IsSearch)
                    {
                        hasHeader = true;
                        SearchBar search = new SearchBar
                        {
                            Placeholder = "Search...",
                            VerticalOptions = LayoutOptions.Start,
                            BackgroundColor = Design.BarColor,
                            TextColor = Design.BarTextColor
                        };
                        // A successful search replaces all child cells, and Clear resets Count, so
                        // the new results start at index 0.
                        search.SearchCommand = new Command(async () =>
                        {
                            bool success = await Item.Search(search.Text);
                            if (success)
                            {
                                Clear();
                                AddCells(Item.Children);
                            }
                        });
                        layout.Children.Add(search);
                    }
                    else
                    {
                        ContentRenderer renderer = NordaLix.GetContentRenderer(Item);
                        if (renderer != null)
                        {
                            View view = renderer.Render(Item, Parent, Page, Design);
                            if (view != null)
                            {
                                hasHeader = true;
                                view.HorizontalOptions = LayoutOptions.Fill;
                                view.VerticalOptions = LayoutOptions.Start;
                                layout.Children.Add(view);
                            }

                            // The additional view gets its own one-cell section, added to the root
                            // before ChildSection so it appears above the children.
                            View additional = renderer.RenderAdditional(Item, Parent, Page, Design);
                            if (additional != null)
                            {
                                TableSection section = new TableSection();
                                List<Cell> cells = new List<Cell>()
                                {
                                    new ViewCell()
                                    {
                                        View = additional
                                    }
                                };
                                section.Add(cells);
                                root.Add(section);
                            }
                        }
                    }
                    ChildSection = new TableSection();
                    // Search items start with no rows until a search runs; other items get rows
                    // here only when their data is already loaded.
                    if (!IsSearch && Item.DataLoaded)
                    {
                        List<Item> children = Item.Children;
                        AddCells(children);
                    }
                    root.Add(ChildSection);

                    // Pull-to-refresh is off for search items and StaticItem instances.
                    AdvancedTableView mainView = new AdvancedTableView
                    {
                        VerticalOptions = hasHeader ? LayoutOptions.EndAndExpand : LayoutOptions.FillAndExpand,
                        SeparatorVisibility = (ShowSeperators == Design.FROMDESIGN ? Design.SeparatorVisibility : (SeparatorVisibility)ShowSeperators),
                        HideBlankHeaders = true,
                        PullToRefresh = !IsSearch && !(Item is StaticItem),
                        Intent = TableIntent.Settings,
                        HasUnevenRows = true,
                        Root = root,
                        BackgroundColor = Design.BodyBackgroundColor
                    };
                    // Infinite scroll appends further children; the wrapper's MainView, not the
                    // table object itself, goes into the layout.
                    mainView.InfiniteScroll += InfiniteScroll;
                    layout.Children.Add(mainView.MainView);
                    return (layout);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
                Console.WriteLine(e.Message);
            }

            return (null);
        }

        public List<Cell> RenderCells(List<Item> children)
        {
            List<Cell> cells = new List<Cell>();
            if (children != null)
            {
                foreach (Item child in children)
                {
                    // Count gives each child its position in the whole list, continuing across
                    // appended batches.
                    Renderer renderer = NordaLix.GetCellRenderer(child, Count);

                    if (renderer != null)
                    {
                        ItemCell cell = new ItemCell(child)
                        {
                            View = renderer.Render(child, Parent, Page, Design)
                        };
                        cells.Add(cell);
                        cell.Tapped += OnClick;
                        Count++;
                    }
                }
            }

            return (cells);
        }

        public virtual void Clear()
        {
            Count = 0;
            if (ChildSection != null)
            {
                ChildSection.Clear();
            }
        }

        /// <summary>
        /// Clears both the cells and the item, reloads it and refills the section only when the
        /// load succeeds; on failure the table stays empty.
        /// </summary>
        public virtual async Task<bool> Refresh()
        {
            Clear();
            Item.Clear();
            bool success = await NordaLix.Load(Item);
            if (success)
            {
                AddCells(Item.Children);
                return (true);
            }

            return (false);
        }

        public void AddCells(List<Item> children)
        {
            ChildSection.Add(RenderCells(children));
        }

        /// <summary>
        /// Does nothing until the item's data has loaded; new cells are numbered from the current
        /// Count.
        /// </summary>
        public async void InfiniteScroll(object sender, ScrolledEventArgs e)
        {
            if (Item.DataLoaded)
            {
                AddCells(await Item.GetNextChildren());
            }
        }
    }
}

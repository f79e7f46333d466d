/*
 * Lays out a page's control panels in a grid of star-sized rows and columns. A PageDesign gives
 * the row and column counts and each panel's cell and spans for the current orientation. Panels
 * and design arrive through the three-argument constructor, SetPages, ModifyPagePanels or a
 * PageDefinition binding context; SetPages and ModifyPagePanels clear the children and rebuild
 * through ChangeOrientation. OnSizeAllocated compares width with height and rebuilds only when the
 * orientation flips, and isChanging blocks a rebuild from starting inside another. The
 * parameterless constructor only sets up a default 4 by 4 grid.
 */
using System;
using Xamarin.Forms;

namespace UserSoftware
{
    public class PanelGrid : Grid
    {
        int pageIndex;
        PagePanels panels;
        PageDesign design;

        /// <summary>
        /// Leaves panels and design null, so OnSizeAllocated returns early until SetPages or a
        /// PageDefinition binding supplies them.
        /// </summary>
        public PanelGrid() : base()
        {
            instance_num = instance_count;
            instance_count++;

            // PORCENTAJE IGUALLES
            this.ColumnDefinitions.Clear();
            for (int i = 0; i < 4;i++)
            {
                this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }
            this.RowDefinitions.Clear();
            for (int i = 0; i < 4; i++)
            {
                this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }

            // The dictionary indexer throws if GenericBackgroundColor is missing; AppTheme's
            // lookup falls back to a default color instead.
            this.BackgroundColor = (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["GenericBackgroundColor"];
            this.ColumnSpacing = (3);
            this.RowSpacing = (3);
            this.Padding = (0);
            this.Margin = (0);
        }

        /// <summary>
        /// Builds the layout at once while m_orientation is still UNKNOWN, so the design's UNKNOWN
        /// layout is used until a size allocation sets a real orientation.
        /// </summary>
        public PanelGrid(int _pageIndex,  PagePanels _panels, PageDesign _design )
        {
            pageIndex = _pageIndex;
            panels = _panels;
            design = _design;

            instance_num = instance_count;
            instance_count++;

            // PORCENTAJE IGUALLES
            this.ColumnDefinitions.Clear();
            for (int i = 0; i < 4; i++)
            {
                this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }
            this.RowDefinitions.Clear();
            for (int i = 0; i < 4; i++)
            {
                this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }

            this.BackgroundColor = (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["GenericBackgroundColor"];
            this.ColumnSpacing = (3);
            this.RowSpacing = (3);
            this.Padding = (0);
            this.Margin = (0);
            ChangeOrientation();
        }

        /// <summary>
        /// Only changes the PagePanels object this grid holds; the grid's children stay as they are
        /// until the next rebuild.
        /// </summary>
        public void SetPanel(Icntrl_panel panel, int inx)
        {
             panels.cntrl_panels[inx] = panel;
        }

        /// <summary>
        /// Copies panels, design and page index without rebuilding; the layout follows at the next
        /// SetPages, ModifyPagePanels or orientation flip.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Does nothing if the binding context is not a PageDefinition, since the as-cast yields
            // null.
            var pageDefinition = this.BindingContext as frm_generic_param_grid_cv.PageDefinition;
            if (pageDefinition == null)
                return;
            this.panels = pageDefinition.panels;
            this.design = pageDefinition.design;
            this.pageIndex = pageDefinition.pageIndex;
        }


        /// <summary>
        /// Orientation of the current layout; it stays UNKNOWN until SetPages or OnSizeAllocated
        /// decides it from the grid's size.
        /// </summary>
        PAGE_ORIENTATION m_orientation = PAGE_ORIENTATION.UNKNOWN;

        public void SetPages(PagePanels page_panels, PageDesign page_design)
        {
            this.Children.Clear();

            this.panels = page_panels;
            this.design = page_design;

            // The orientation is chosen only the first time; a grid whose width does not exceed
            // its height, including a square one, counts as VERTICAL.
            if (m_orientation == PAGE_ORIENTATION.UNKNOWN)
            {
            
                if (this.Width > this.Height)
                {
                    m_orientation = PAGE_ORIENTATION.HORIZONTAL;
                }
                else
                {
                    m_orientation = PAGE_ORIENTATION.VERTICAL;
                }

            }
            ChangeOrientation();
        }

        public void ModifyPagePanels( PagePanels page_panels)
        {
            // Keeps the current design and orientation and only swaps the panels before
            // rebuilding.
            this.Children.Clear();

            this.panels = page_panels;

            ChangeOrientation();
        }


        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);


            if (this.design == null)
                return;


            // Ignores size changes raised while ChangeOrientation is rebuilding.
            if (this.isChanging==false)
            {
                PAGE_ORIENTATION current_orientation = PAGE_ORIENTATION.UNKNOWN;
                // A square size leaves the orientation as it is. For example, 800 by 480 gives
                // HORIZONTAL and, if the last layout was VERTICAL, starts a rebuild.
                if (width != height)
                {
                    if (width > height)
                    {
                        current_orientation = PAGE_ORIENTATION.HORIZONTAL;
                    }
                    else if (height > width)
                    {
                        current_orientation = PAGE_ORIENTATION.VERTICAL;
                    }
                    else
                    {
                        current_orientation = PAGE_ORIENTATION.UNKNOWN;
                    }

                    if ( m_orientation.Equals( current_orientation) == false)
                    {
                        m_orientation = current_orientation;
                        if ( m_orientation.Equals(PAGE_ORIENTATION.UNKNOWN) == false)
                        {
                            ChangeOrientation();
                        }
                    }
                }

            }

        }


        /// <summary>
        /// Rebuilds the whole layout: the design gives the row and column counts, the definitions
        /// are recreated, and then each panel is placed.
        /// </summary>
        void ChangeOrientation()
        {
            int cols, rows;
            isChanging = true;
            design.GetPageDesign(m_orientation, out rows, out cols);
            DefineRowsCols(rows, cols);
            PlacePanels(rows, cols);
            this.UpdateChildrenLayout();
            isChanging = false;
        }

        /// <summary>
        /// Places panel i at the row, column and spans the design gives for index i in the current
        /// orientation; a panel that is not a ContentView is passed on as null. An exception ends
        /// the loop, so later panels are not placed.
        /// </summary>
        void PlacePanels( int rows, int cols)
        {
            try
            {
                int row, col,colspan;
                int rowspan = 0;

                // y posiciona los puntos...
                for (int i = 0; i < panels.cntrl_panels.Length; i++)
                {
                    design.GetParamDesign(m_orientation, i, out row, out col, out rowspan, out colspan);
                    this.AddCntrlToGrid((object)panels.cntrl_panels[i] as ContentView, col, row, colspan, rowspan);
                }
            }
            catch (Exception e)
            {
                
            }

        }

        /// <summary>
        /// Replaces all definitions with equal star sizes; with 2 rows and 3 columns, each cell
        /// gets a third of the width and half the height, less spacing.
        /// </summary>
        void DefineRowsCols(int rows, int cols)
        {
            try
            {
                this.ColumnDefinitions.Clear();
                for (int i = 0; i < cols; i++)
                {
                    this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                }
                this.RowDefinitions.Clear();
                for (int i = 0; i < rows; i++)
                {
                    this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                }
            }
            catch (Exception e)
            {

            }
        }

        bool isChanging;
        /// <summary>
        /// Counts grids made by either constructor; instance_num keeps each grid's place in that
        /// order.
        /// </summary>
        static int instance_count = 0;
        int instance_num = 0;
    }
}

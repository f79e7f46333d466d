/*
 * Turns pairs of character grids, one for vertical and one for horizontal page orientation, into a
 * rectangle of grid cells for each panel. The constructor scans each grid for cells whose
 * character equals a panel's index digit and stores the smallest box that covers them.
 * GetPageDesign reports a grid's size and GetParamDesign reports one panel's box.
 * RidePageDesignHelper holds a static table of designs for 1 to 10 panels, picked by panel count,
 * plus default parameter names and colours taken by position. PagePanels only holds an array of
 * panels.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Ixrora.SupportLib;
using System.Linq;


namespace UserSoftware
{
    public class PageDesign
    {
        /// <summary>
        /// One panel's placement in grid units: the top-left cell (row, col) and how many rows and
        /// columns it spans.
        /// </summary>
        private class PanelDesign
        {
            public int panel_inx;
            public int row;
            public int col;
            public int row_num;
            public int col_num;
        }
        int m_num_panels;
        int m_vertical_num_rows;
        int m_vertical_num_cols;
        int m_horizontal_num_rows;
        int m_horizontal_num_cols;
        /// <summary>
        /// Filled in panel order from 0 to num_panels-1, so a panel's list position equals its
        /// panel_inx, although lookups compare the field.
        /// </summary>
        List<PanelDesign> m_vertical_panel_design = new List<PanelDesign>();
        List<PanelDesign> m_horizontal_panel_design = new List<PanelDesign>();
        public PageDesign(int num_panels, string[] vertical_design, string[] horizontal_design)
        {
            //Design sample
            //for num_panels=3
            //vertical_design[2] = {"00","12"}
            //horizontal_design[2] = {"01","02"}

            m_num_panels = num_panels;

            //calculate design matrix
            m_vertical_num_rows = vertical_design.Length;
            // The column count comes from the first row only, so every row is expected to have
            // that length; an empty array throws here.
            m_vertical_num_cols = vertical_design[0].Length;
            m_horizontal_num_rows = horizontal_design.Length;
            m_horizontal_num_cols = horizontal_design[0].Length;
            //each panel:
            for (int i = 0; i < 2; i++)
            {
                string[] design;
                List<PanelDesign> panel_design;
                if (i == 0)
                {
                    design = vertical_design;
                    panel_design = m_vertical_panel_design;
                }
                else
                {
                    design = horizontal_design;
                    panel_design = m_horizontal_panel_design;
                }

                // Each cell holds one character, so only panel indices 0 to 9 can ever match;
                // every design in the table stays within that range.
                for (int panel_inx = 0; panel_inx < num_panels; panel_inx++)
                {
                    // 999 and -1 are starting values that any real cell index replaces. The found
                    // flag, not these values, decides whether the panel appears.
                    int min_col = 999;
                    int max_col = -1;
                    int min_row = 999;
                    int max_row = -1;
                    bool found = false;
                    // Every cell is checked and only the extremes are kept. A panel's cells are
                    // therefore treated as one rectangle, and other digits inside that box are not
                    // checked. For example, panel 0 in {"00","12"} is found at (0,0) and (0,1).
                    for (int col = 0; col < design[0].Length; col++)
                    {
                        for (int row = 0; row < design.Length; row++)
                        {
                            if (design[row][col].ToString() == panel_inx.ToString())
                            {
                                found = true;
                                if (col < min_col) min_col = col;
                                if (col > max_col) max_col = col;
                                if (row < min_row) min_row = row;
                                if (row > max_row) max_row = row;
                            }
                        }
                    }
                    // An index below num_panels that is missing from either grid throws.
                    // Characters for higher indices are never looked at.
                    if (!found)
                    {
                        throw new Exception(string.Format("num_panels={0} panel_inx={1} not found", num_panels, panel_inx));
                    }
                    PanelDesign pd = new PanelDesign();
                    pd.panel_inx = panel_inx;
                    pd.row = min_row;
                    pd.col = min_col;
                    // Spans are inclusive. In "000111" over "223344", panel 1 covers row 0 and
                    // columns 3 to 5, so row=0, col=3, row_num=1, col_num=3.
                    pd.row_num = max_row - min_row + 1;
                    pd.col_num = max_col - min_col + 1;
                    panel_design.Add(pd);
                }
            }
        }

        public int GetNumPanels()
        {
            return m_num_panels;
        }
        /// <summary>
        /// Any value other than VERTICAL selects the horizontal grid.
        /// </summary>
        public void GetPageDesign(PAGE_ORIENTATION page_orientation, out int row_number, out int col_number)
        {
            if (page_orientation == PAGE_ORIENTATION.VERTICAL)
            {
                row_number = m_vertical_num_rows;
                col_number = m_vertical_num_cols;
            }
            else
            {
                row_number = m_horizontal_num_rows;
                col_number = m_horizontal_num_cols;
            }
        }
        /// <summary>
        /// Searches the chosen orientation's list in order and returns the first entry with this
        /// panel_inx. For {"00","12"} vertically, panel 0 gives row 0, col 0, 1 row and 2 columns.
        /// </summary>
        public void GetParamDesign(PAGE_ORIENTATION page_orientation, int panel_inx, out int row, out int col, out int row_number, out int col_number)
        {
            List<PanelDesign> panel_design;
            if (page_orientation == PAGE_ORIENTATION.VERTICAL)
            {
                panel_design = m_vertical_panel_design;
            }
            else
            {
                panel_design = m_horizontal_panel_design;
            }
            foreach (var p in panel_design)
            {
                if (p.panel_inx == panel_inx)
                {
                    row = p.row;
                    col = p.col;
                    row_number = p.row_num;
                    col_number = p.col_num;
                    return;
                }
            }
            //common for vertical and horizontal:
            row = 0;
            col = 0;
            row_number = 0;
            col_number = 0;
            throw new Exception(string.Format("m_num_panels={0} panel_inx={1} not found", m_num_panels, panel_inx));
        }
    }
    public class PagePanels
    {
        public Icntrl_panel[] cntrl_panels;
    }

    public class RidePageDesignHelper
    {
        //supported from 1 to 10 params
        public static int MIN_PARAMS = 1;
        public static int MAX_PARAMS = 10;
        /// <summary>
        /// Entry k holds the design for k+1 panels. Vertical grids use 2 columns, with panel 0
        /// across the top. Horizontal grids stretch panels across several columns. For example,
        /// "000000111111" gives panel 0 row 0, columns 0 to 5.
        /// </summary>
        static List<PageDesign> m_page_design = new List<PageDesign> {  new PageDesign(1,  new string[] {"0"},//******* 1
                                                                                                   new string[] {"0"}),
                                                                        new PageDesign(2,  new string[] {"0", 
                                                                                                         "1"},//******* 2
                                                                                                   new string[] {"01"}),
                                                                        new PageDesign(3,  new string[] {"00", 
                                                                                                         "12"},//******* 3
                                                                                                   new string[] {"01","02"}),
                                                                        new PageDesign(4,  new string[] {"00", 
                                                                                                         "12","33"},//******* 4
                                                                                                   new string[] {"01","23"}),
                                                                        new PageDesign(5,  new string[] {"00", 
                                                                                                         "12","34"},//******* 5
                                                                                                   new string[] {"000111",
                                                                                                                 "223344"}),
                                                                        new PageDesign(6,  new string[] {"00", 
                                                                                                         "12","34","55"},//******* 6
                                                                                                   new string[] {"0055","1234"}),
                                                                        new PageDesign(7,  new string[] {"00", 
                                                                                                         "12","34","56"},//******* 7
                                                                                                   new string[] {"0012",
                                                                                                                 "3456"}),
                                                                        new PageDesign(8,  new string[] {"00", 
                                                                                                         "12","34","56","77"},//******* 8
                                                                                                   new string[] {"000777","112233",
                                                                                                                 "445566"}),
                                                                        new PageDesign(9,  new string[] {"00", 
                                                                                                         "12","34","56","78"},//******* 9
                                                                                                   new string[] {"000000111111","222233334444",
                                                                                                                 "555666777888"}),
                                                                        new PageDesign(10, new string[] {"00", 
                                                                                                         "12","34","56","78","99"},//******* 10
                                                                                                   new string[] { "0099","1234",
                                                                                                                  "5678"})
};
        /// <summary>
        /// The range check keeps page_num_params between 1 and the 10 listed names, so GetRange
        /// never goes past the end. For example, 3 returns POWER, CADENCE and BALANCE in that fixed
        /// order.
        /// </summary>
        public static List<ID_PARAM_NAME> GetDefaultPageParamNames(int page_num_params)
        {
            if (page_num_params < MIN_PARAMS || page_num_params > MAX_PARAMS)
            {
                throw new Exception(MsgLocale.error_value_out_of_range + " page_num_params=" + page_num_params.ToString());
            }
            return new List<ID_PARAM_NAME>{
                        ID_PARAM_NAME.POWER,
                        ID_PARAM_NAME.CADENCE,
                        ID_PARAM_NAME.BALANCE,
                        ID_PARAM_NAME.OCA,
                        ID_PARAM_NAME.OCP_AVG,
                        ID_PARAM_NAME.TORQUE_EFFECTIVENESS,
                        ID_PARAM_NAME.PEDAL_SMOOTHNESS,
                        ID_PARAM_NAME.DISTANCE,
                        ID_PARAM_NAME.SPEED,
                        ID_PARAM_NAME.ASCENT,
                        }.GetRange(0, page_num_params);
        }

        /// <summary>
        /// Returns the first table entry whose panel count matches. Counts outside 1 to 10 have no
        /// entry and throw.
        /// </summary>
        public static PageDesign GetPageDesign(int page_num_params)
        {
            foreach (var p in m_page_design)
            { 
                if (p.GetNumPanels() == page_num_params) return p;
            }
            throw new Exception(MsgLocale.error_value_not_found + " page_num_params=" + page_num_params.ToString());
        }

        /// <summary>
        /// Colours are indexed by a parameter's position on the page. The comments beside each
        /// entry give the colour's name.
        /// </summary>
        static Color[] m_default_param_colors = new Color[] { 

                                                              //white
                                                              Color.White,

                                                              //green
                                                              Color.FromRgba(78, 154, 6, 255),

                                                              //orange
                                                              Color.FromRgba(200, 141, 0, 255),

                                                              //red
                                                              Color.FromRgba(204, 0, 0, 255),

                                                              //blue
                                                              Color.FromRgba(32, 74, 135, 255),

                                                              //gold
                                                              Color.FromRgba(255, 165, 0, 255),

                                                              //yellow
                                                              Color.Yellow,

                                                              //green
                                                              Color.Green,

                                                              //blue
                                                              Color.Blue,

                                                              //azul
                                                              Color.FromRgba(72, 0, 130, 255),

                                                              //magenta squash
                                                              Color.FromRgba(238, 130, 238, 255)
                                                            };
        /// <summary>
        /// Valid indices run from 0 to MAX_PARAMS-1. For example, 0 returns white and 3 returns the
        /// red 204,0,0.
        /// </summary>
        public static Color GetParamColor(int param_inx)
        {
            if (param_inx < 0 || param_inx >= MAX_PARAMS)
            {
                throw new Exception(MsgLocale.error_value_out_of_range + " param_inx=" + param_inx.ToString());
            }
            return m_default_param_colors[param_inx];
        }
    }
}

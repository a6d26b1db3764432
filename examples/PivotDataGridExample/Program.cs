/*
 * Builds a PivotDataGrid from three MonthSales records, naming Month as its header property. It
 * then shows the grid as the content of a window run by a new WPF Application.
 */
using System;
using System.Windows;
using System.Windows.Controls.Extend;

namespace PivotDataGridExample
{
    /// <summary>
    /// 月度数据：Month 为列标题，其余属性为行
    /// </summary>
    public class MonthSales
    {
        public string Month { get; set; }
        public int Orders { get; set; }
        public double Revenue { get; set; }
        public double Cost { get; set; }
    }

    public static class Program
    {
        /// <summary>
        /// WPF windows and controls must be created on a single-threaded apartment thread, so Main
        /// needs this attribute.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            PivotDataGrid grid = new PivotDataGrid();
            // The value is text naming the MonthSales.Month property, so renaming that property
            // will not update it.
            grid.HeaderProperty = "Month";
            grid.ItemsSource = new[]
            {
                new MonthSales { Month = "January", Orders = 120, Revenue = 8400.0, Cost = 5100.0 },
                new MonthSales { Month = "February", Orders = 95, Revenue = 6650.0, Cost = 4300.0 },
                new MonthSales { Month = "March", Orders = 143, Revenue = 10010.0, Cost = 6200.0 },
            };

            Window window = new Window { Title = "PivotDataGrid example", Width = 480, Height = 200, Content = grid };
            // Run shows the window and blocks until the application shuts down.
            new Application().Run(window);
        }
    }
}

/*
 * Turns a flat sequence of objects into a transposed grid. Each item becomes a column, titled by
 * the value of its property named by HeaderProperty. Each of its other public properties becomes a
 * row, with the property name as the row header. Setting ItemsSource reflects over the items,
 * builds the columns and one PivotDataGridItem per row, and hands those to the base grid. A
 * LoadingRow handler then writes the stored row header onto each displayed row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace System.Windows.Controls.Extend
{
    /// <summary>
    ///  透视表
    /// </summary>
    public class PivotDataGrid : DataGrid
    {
        /// <summary>
        /// Rows actually shown by the grid, kept so the LoadingRow handler can look up each row's
        /// header by index.
        /// </summary>
        private ObservableCollection<PivotDataGridItem> tempdata;
        private List<object> columnHeaderValues;
        /// <summary>
        /// Maps each non-header property name to its values, appended in item order.
        /// </summary>
        private Dictionary<object, List<object>> rowdata;
        private IEnumerable _workSource;
        /// <summary>
        /// 数据源 按一维数组排列
        /// </summary>
        public IEnumerable ItemsSource
        {
            get
            {
                return _workSource;
            }
            // Rebuilds columns and rows at once, so HeaderProperty must already be set; changing
            // HeaderProperty later does not rebuild anything.
            set
            {
                _workSource = value;
                ApplyWorkDataSource(value);
            }
        }
        private string _headerProperty;
        /// <summary>
        /// 行标题的标识属性项名
        /// </summary>
        public string HeaderProperty
        {
            get { return _headerProperty; }
            set { _headerProperty = value; }
        }
        public PivotDataGrid()
        {
            HeadersVisibility = DataGridHeadersVisibility.All;
            // Row headers are not bound to data, so they are assigned as each row container loads.
            LoadingRow += new EventHandler<DataGridRowEventArgs>(PivotGrid_LoadingRow);
        }
        /// <summary>
        /// 应用工作数据源
        /// </summary>
        /// <param name="source"></param>
        private void ApplyWorkDataSource(IEnumerable source)
        {
            convertItemsSourceForPivotGrid(source);

            // Prevents the grid from generating its own columns for PivotDataGridItem's
            // properties.
            AutoGenerateColumns = false;
            Columns.Clear();
            int j = 0;
            foreach (var item in columnHeaderValues)
            {//列标题内容应该是唯一的
                //列标题
                DataGridTextColumn c = new DataGridTextColumn();
                c.Header = item.ToString();
                // Column j reads the j-th cell of each row. For items {Month="Jan",Sales=5} and
                // {Month="Feb",Sales=7} with HeaderProperty "Month", this gives columns Jan and
                // Feb and a row "Sales" with cells [5,7].
                c.Binding = new System.Windows.Data.Binding("Cells[" + j.ToString() + "]");
                Columns.Add(c);
                j++;
            }
            tempdata = new ObservableCollection<PivotDataGridItem>();
            foreach (var item in rowdata.Keys)
            {
                PivotDataGridItem i = new PivotDataGridItem();
                foreach (var val in rowdata[item])
                {
                    i.Cells.Add(val);
                }
                i.RowHeader = item;
                tempdata.Add(i);
            }
            // Goes to the base property, because this class's ItemsSource hides it.
            base.ItemsSource = tempdata;
        }
        /// <summary>
        /// 将一位数据转化成适应透视表的二维数组
        /// </summary>
        /// <param name="original"></param>
        private void convertItemsSourceForPivotGrid(IEnumerable original)
        {
            columnHeaderValues = new List<object>();
            rowdata = new Dictionary<object, List<object>>();
            foreach (var item in original)
            {//查找模型下属性
                // A null item adds neither a column title nor any cells.
                if (item == null)
                    continue;
                PropertyInfo[] properties = item.GetType().GetProperties();
                for (int p = 0; p < properties.Length; p++)
                {
                    var property = properties[p];
                    if (property != null)//模型属性存在
                    {//数据结构由属性名定义
                        // An item lacking this property adds cells but no column, which shifts the
                        // later items' values away from their titles.
                        if (property.Name == HeaderProperty)
                            columnHeaderValues.Add(property.GetValue(item, null));
                        else
                        {
                            if (!rowdata.ContainsKey(property.Name))
                                rowdata.Add(property.Name, new List<object>());
                            rowdata[property.Name].Add(property.GetValue(item, null));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 行标头显示行标题
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PivotGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Reads the header only when the row's index lies within the built rows.
            if (tempdata != null && tempdata.Count >= e.Row.GetIndex() + 1)
                e.Row.Header = tempdata[e.Row.GetIndex()].RowHeader;
        }
    }
    /// <summary>
    /// 表格行项类
    /// </summary>
    public class PivotDataGridItem
    {
        private ObservableCollection<object> _cells = new ObservableCollection<object>();
        /// <summary>
        /// 单元格内容：单元格个数由列数定义可能为空
        /// </summary>
        public ObservableCollection<object> Cells
        {
            get { return _cells; }
        }
        /// <summary>
        /// 行标头
        /// </summary>
        private object _rowHeader;

        /// <summary>
        /// Holds the source property name that becomes this row's displayed header.
        /// </summary>
        public object RowHeader
        {
            get { return _rowHeader; }
            set { _rowHeader = value; }
        }
    }
}

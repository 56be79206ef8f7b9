/*
 * Base type for filters that take one data value and return one.
 */
namespace com.Lorvabex.DataLogViewer.Core.DataFilters
{
    public abstract class DataFilter
    {
        public abstract DataValue Filter(DataValue value);    
    }
}

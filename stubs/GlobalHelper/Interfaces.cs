/*
 * Stand-in for the helper library's shared interfaces: a progress display, a checkable row, a list
 * that exports and imports CSV, and a list that a filter walks by index.
 */
namespace GlobalHelper
{
    public interface IProgressStatus
    {
        string StatusText { get; set; }
        bool IsBusy { get; set; }
        int ProcessedItems { get; set; }
        void Initialize(bool isIndeterminate, int totalItems);
    }

    public interface ICheckable
    {
        bool IsChecked { get; set; }
    }

    public interface IExportAndImportable
    {
        void ExportCSV(string filename, bool Selected = false);
        void ImportCSV(string filename);
    }

    public interface IFilterableCollection
    {
        void FRemoveAt(int i);
        object FElementAt(int i);
        int FCount();
    }
}

/*
 * A thread-aware observable list of keywords that rejects duplicate names, keeps shared prefix and
 * suffix settings in step across its items, and reads and writes CSV. A private set of names
 * mirrors the list, so Add and AddRange skip any keyword whose Name is already present; removals
 * go through the members here so that the set stays in step. Each enable flag works with its text:
 * switching the flag on pushes the current text to every item, switching it off blanks it, and a
 * new text spreads only while the flag is on. ImportCSV clears the list and refills it from a
 * header-matched table, and ExportCSV writes all rows or only the checked ones.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using GenericParsing;
using GlobalHelper;
using GlobalHelper.Collection;
using GlobalHelper.Converters;

namespace QuaveTix.Core.Data
{
    [Serializable]
    public class YoutubeKeywords : MTObservableCollection<YoutubeKeyword>, IFilterableCollection, IExportAndImportable
    {
        private string _Parent;
        public string Parent
        {
            get
            {
                return _Parent;
            }
            set
            {
                _Parent = value;
                this.OnPropertyChanged("Parent");
            }
        }

        private bool _AddToBeginningEnabled;

        public bool AddToBeginningEnabled
        {
            get { return _AddToBeginningEnabled; }
            set
            {
                _AddToBeginningEnabled = value;
                
                // Only items already in the list are updated; a keyword added later keeps whatever
                // prefix it already carries.
                if (value)
                {
                    foreach (var keyword in this)
                    {
                        keyword.AddToBeginningText = this.AddToBeginningText;
                    }          
                }
                else
                {
                    foreach (var keyword in this)
                    {
                        keyword.AddToBeginningText = "";
                    }
                }



                this.OnPropertyChanged("AddToBeginningEnabled");
            }
        }

        private bool _AddToEndEnabled;

        public bool AddToEndEnabled
        {
            get { return _AddToEndEnabled; }
            set
            {
                _AddToEndEnabled = value;

                if (value)
                {
                    foreach (var keyword in this)
                    {
                        keyword.AddToEndText = this.AddToEndText;
                    }
                }
                else
                {
                    foreach (var keyword in this)
                    {
                        keyword.AddToEndText = "";
                    }
                }
                this.OnPropertyChanged("AddToEndEnabled");
            }
        }

        /// <summary>
        /// Starts null. If the flag is enabled before any text is set, each item receives null,
        /// which the item's Name concatenation treats as an empty string.
        /// </summary>
        private string _AddToBeginningText;

        public string AddToBeginningText
        {
            get { return _AddToBeginningText; }
            set
            {
                _AddToBeginningText = value;
                if (this.AddToBeginningEnabled)
                {
                    foreach (var keyword in this)
                    {
                        keyword.AddToBeginningText = value;
                    }
                }
                   this.OnPropertyChanged("AddToBeginningText");
            }
        }

        private string _AddToEndText;

        public string AddToEndText
        {
            get { return _AddToEndText; }
            set
            {
                _AddToEndText = value;
                if (this.AddToEndEnabled)
                {
                    foreach (var keyword in this)
                    {
                        keyword.AddToEndText = value;
                    }
                }
                this.OnPropertyChanged("AddToEndText");
            }
        }



        /// <summary>
        /// Sets every item's check state to p.
        /// </summary>
        public void SelectAll(bool p)
        {
            foreach (var kd in this)
            {
                kd.IsChecked = p;
            }
        }


        /// <summary>
        /// The index steps back after each removal so that the item shifted into slot i is examined
        /// too. For example, [checked, checked, unchecked] removes index 0 twice and leaves one
        /// item.
        /// </summary>
        public void DeleteChecked()
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].IsChecked)
                {

                    this.RemoveAt(i);
                    i--;

                }
            }
        }


        /// <summary>
        /// Holds the Name of each listed keyword as it read when added. Removal uses the Name as it
        /// reads at removal time, so the two must agree for the entry to leave the set.
        /// </summary>
        HashSet<string> Demon = new HashSet<string>();
        /// <summary>
        /// Declared without new or override, so this member runs only when called through this
        /// type. The set entry is dropped first, while this[i] still refers to the item being
        /// removed.
        /// </summary>
        public void RemoveAt(int i)
        {
           
            Demon.Remove(this[i].Name);
            base.RemoveAt(i);
        }

        /// <summary>
        /// Hides the base Clear, so clearing the set as well happens only when this type is the one
        /// called.
        /// </summary>
        new public void Clear()
        {
            
            Demon.Clear();
            base.Clear();
        }
         
        public void Remove(YoutubeKeyword kd)
        {
            
            Demon.Remove(kd.Name);
            base.Remove(kd);
        }

        /// <summary>
        /// A keyword whose Name is already in the set is skipped silently. The default string
        /// comparer makes the match case-sensitive, so "Shoes" and "shoes" both stay.
        /// </summary>
        public void Add(YoutubeKeyword kd)
        {
            if (!this.Demon.Contains(kd.Name))
            {
                Demon.Add(kd.Name);
                base.Add(kd);
            }
        }

        /// <summary>
        /// Applies the same duplicate rule to each item, so repeats inside Keywords also collapse
        /// to their first occurrence.
        /// </summary>
        public void AddRange(YoutubeKeywords Keywords)
        {
            foreach (var kd in Keywords)
            {
                if (!this.Demon.Contains(kd.Name))
                {
                    Demon.Add(kd.Name);
                    base.Add(kd);
                }
            }
        }

        /// <summary>
        /// Index-based members used through IFilterableCollection. FRemoveAt goes through the
        /// set-aware RemoveAt.
        /// </summary>
        public void FRemoveAt(int i)
        {
            this.RemoveAt(i);
        }

        public object FElementAt(int i)
        {
            return this[i];
        }

        public int FCount()
        {
            return this.Count;
        }

        /// <summary>
        /// Headers are matched by lowercase substring, tested in the order below, and the first
        /// test that matches decides each column. A second column mapping to the same key makes
        /// Dictionary.Add throw. In a file from ExportCSV, the Keywords, Words and three volume
        /// columns map, while the Characters and first-page columns match nothing and are skipped.
        /// </summary>
        public void ImportCSV(string filename)
        {
            GenericParserAdapter p = new GenericParserAdapter(filename);
            p.FirstRowHasHeader = true;

            DataTable dt = p.GetDataTable();

            Dictionary<string, int> col = new Dictionary<string, int>();

            for (int i = 0; i < dt.Columns.Count; i++)
            { 
                var column = dt.Columns[i];

                string name = column.ColumnName.ToLower();
                if (name.Contains("keyword"))
                {
                    col.Add("Keywords", i);
                }
                else if (name.Contains("broad monthly") || name.Contains("bms"))
                {
                    col.Add("BMS", i);
                }
                else if (name.Contains("phrase monthly") || name.Contains("pms"))
                {
                    col.Add("PMS", i);
                }
                else if (name.Contains("exact monthly"))
                {
                    col.Add("EMS", i);
                }
                else if (name.Contains("words"))
                {
                    col.Add("Words", i);
                }
            }

            ValueFormatter vf = new ValueFormatter();
            BooleanToYesNoConverter btyn = new BooleanToYesNoConverter();
            // This goes through the set-aware Clear, so the duplicate filter starts empty for the
            // new rows.
            this.Clear();
            var rows = dt.Rows;

            foreach (DataRow row in rows)
            {
                YoutubeKeyword keyword = new YoutubeKeyword();

                if (col.ContainsKey("Keywords"))
                {
                    // Setting Name also recounts Words. A Words column, assigned after this,
                    // overrides that count.
                    keyword.Name = (string)row[col["Keywords"]];
                }


                if (col.ContainsKey("Words"))
                {
                    keyword.Words = (int)vf.ConvertBack(row[col["Words"]], typeof(int), null, null);
                }

                if (col.ContainsKey("BMS"))
                {
                    // The ConvertBack result is unboxed to a nullable long, so a null from the
                    // converter becomes a null volume.
                    keyword.BroadMonthlySearches = (long?)vf.ConvertBack(row[col["BMS"]], typeof(long), null, null);
                }

                if (col.ContainsKey("EMS"))
                {
                    keyword.ExactMonthlySearches = (long?)vf.ConvertBack(row[col["EMS"]], typeof(long), null, null);
                }

                if (col.ContainsKey("PMS"))
                {
                    keyword.PhraseMonthlySearches = (long?)vf.ConvertBack(row[col["PMS"]], typeof(long), null, null);
                }
                


                // Rows whose Name repeats an earlier row are dropped by Add.
                this.Add(keyword);
            }
            
        }

        /// <summary>
        /// StreamWriter replaces any existing file. When Selected is true, only checked items are
        /// written under the header.
        /// </summary>
        public void ExportCSV(string filename, bool Selected=false)
        {
            StreamWriter sw = new StreamWriter(filename);

            sw.WriteLine(YoutubeKeyword.GetHeaderLine());

            IEnumerable<YoutubeKeyword> kds = this;
            if (Selected)
            {
                kds = this.Where(s => s.IsChecked);
            }

            foreach (var kd in kds)
            {
                sw.WriteLine(kd.GetCSVLine());
            }

            sw.Close();
        }

    }
}

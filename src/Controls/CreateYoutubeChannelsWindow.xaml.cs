/*
 * A dialog that gathers channel details for an account and hands them back through MyCollection
 * with DialogResult set to true. The constructor fills the category list and stores the account.
 * The OK handler builds a new collection tied to that account, fills it from a chosen file or from
 * the text box lines, and closes only if at least one entry loaded. Validation problems and
 * exceptions appear in a message box and leave the dialog open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using QuaveTix.Core.Data;
using GlobalHelper;
using System.IO;

namespace QuaveTix.Controls
{
    /// <summary>
    /// Interaction logic for CreateYoutubeChannelsWindow.xaml
    /// </summary>
    public partial class CreateYoutubeChannelsWindow : Window
    {
        /// <summary>
        /// The account passed in by the caller. It becomes ParentAccount of the collection built on
        /// OK.
        /// </summary>
        public YoutubeAccount Profile;
        YoutubeChannelCreator ChannelCreator;
        public CreateYoutubeChannelsWindow(YoutubeAccount currentProfile)
        {
            InitializeComponent();
            // Runs after InitializeComponent so that cmbCategories exists. Entry 0 is a
            // placeholder, and btnAdd_Click acts only on later entries.
            addCmboxItems();
            Profile = currentProfile;
        }

        private YoutubeChannelInfoCollection _MyCollection;

        public YoutubeChannelInfoCollection MyCollection
        {
            get { return _MyCollection; }
            set { _MyCollection = value; }
        }

       
        
        private void addCmboxItems()
        {
            //Adding Combox Items

            
            cmbCategories.Items.Add("Select a Category");
            cmbCategories.Items.Add("Product or Brand");
            cmbCategories.Items.Add("Company/Institution or Organisation");
            cmbCategories.Items.Add("Arts/Entertainment or Sports");
            cmbCategories.Items.Add("Other");
          

        }

        private void btn_createYoutubeAccount(object sender, RoutedEventArgs e)
        {
            

        }



        private void btnAddProfile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                YoutubeChannelInfoCollection Channels = new YoutubeChannelInfoCollection();
                
                Channels.ParentAccount = this.Profile;
               
                // IsChecked is nullable; both radio buttons share a group and one starts checked,
                // so one of the two branches runs.
                if (rbFromFile.IsChecked == true && rbFromFile.IsChecked!=null)
                {
                    
                    if (!this.txtProfilesFile.HasText)
                    {
                        MessageBoxCustom.Information("Please specify an Accounts file");
                        return;
                    }
                    if (!File.Exists(this.txtProfilesFile.Text))
                    {
                        MessageBoxCustom.Information("Please specify a valid file");
                        return;
                    }
                    string sep = this.txtSeparator.Text.Trim();
                    // The header flag comes from a hidden checkbox that starts checked.
                    bool first = (bool)this.cbFirstRawHeader.IsChecked;

                    Channels.LoadFile(this.txtProfilesFile.Text, sep, first);
                    
                }
                else if (rbEnterAccounts.IsChecked == true && rbEnterAccounts.IsChecked!=null)
                {
                    if (this.txtAccounts.Text.Trim() == "")
                    {
                        MessageBoxCustom.Information("Please specify some accounts file");
                        return;
                    }
                    // Splitting on both CR and LF with empty entries removed gives one entry per
                    // Windows line and drops blank lines. For example, "a\r\n\r\nb" gives
                    // ["a","b"].
                    string[] ss = this.txtAccounts.Text.Split("\n\r".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    Channels.LoadLines(ss);
                }

                // Covers a file or text that produced no entries; the dialog stays open so the
                // input can be corrected.
                if (Channels.Count == 0)
                {
                    MessageBoxCustom.Information("No Channel Info added, Please add some Channel Info to create new channels");
                    return;
                }
                // Stored before DialogResult is set, because setting it ends ShowDialog and the
                // caller then reads MyCollection.
                this.MyCollection = Channels;
                this.DialogResult = true;
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBoxCustom.Information(ex.Message);
            }
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An empty result means the picker was cancelled, so the current path is kept.
                string filename = FileHandling.GetOpenFileNameS("Select a CSV File with Accounts", "CSV Files (*.csv)|*.csv|All Files(*.*)|*.*");
                if (!string.IsNullOrEmpty(filename))
                {
                    this.txtProfilesFile.Text = filename;
                }
            }
            catch (Exception ex)
            {
                MessageBoxCustom.Information(ex.Message);
            }
        }

        private void cmbCategories_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Index 0 is the placeholder, so nothing is inserted until a real category is
                // picked. The text is inserted at the caret as a comma and the category name: with
                // the caret at the end of "mychannel", choosing Other gives "mychannel,Other".
                if (this.cmbCategories.SelectedIndex > 0 && this.txtAccounts.CaretIndex > -1)
                { 
                    this.txtAccounts.Text=this.txtAccounts.Text.Insert(this.txtAccounts.CaretIndex, ","+ this.cmbCategories.SelectedItem.ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBoxCustom.Information(ex.Message);
            }
        }

    }
}

/*
 * Holds one named download URL for orbital element data, kept in the source list that DataManager
 * saves as XML.
 */
namespace welrelia.Selvenix
{
    public class DataSource
    {
        private string _description;
        private string _url;

        /// <summary>
        /// The empty constructor and settable properties let XmlSerializer rebuild instances from
        /// the saved list.
        /// </summary>
        public DataSource()
        {
        }
        public DataSource(string description, string url)
        {
            _description = description;
            _url = url;        
        }

        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        public override string ToString()
        {
            return _description;
        }

        /// <summary>
        /// Gives the description, then the URL, one string per list view column.
        /// </summary>
        public string[] ListViewItems
        {
            get
            {
                string[] items = new string[2];
                items[0] = _description;
                items[1] = _url;
                return items;
            }
        }
    }
}

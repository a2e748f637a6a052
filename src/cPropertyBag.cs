/*
 * Stores board layout and player settings as boxed ints in a Hashtable behind typed properties,
 * and saves the whole object as SOAP XML in Config.xml. LoadConfig returns a fresh default bag
 * when the file is missing or any exception occurs while reading it. SaveConfig overwrites the
 * file and reports failure with a message box rather than throwing.
 */
using System ;
using System.IO ;
using System.Windows.Forms ;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using System.Collections ;

namespace PointGame
{
    [Serializable]
    public class cPropertyBag
    {
        private string Sign = "Dots Game v1.0 by Jordan Vale , Config File";
        /// <summary>
        /// Keys match the property names; every getter unboxes its entry with an (int) cast.
        /// </summary>
        private Hashtable prop = new Hashtable();
        public cPropertyBag()
        {
            //Default Property Bag is Created
            prop.Add("BxSpace", 60);
            prop.Add("BySpace", 60);
            prop.Add("BnX", 10);
            prop.Add("BnY", 6);
            prop.Add("BDotR", 6);
            prop.Add("BLineW", 2);
            prop.Add("Player0", 0);
            prop.Add("Player1", 1);    
           
        }

        public static cPropertyBag LoadConfig()
        { 

            // A relative path, so the file is looked up in the process's current working
            // directory.
            string fname = "Config.xml";

            if(File.Exists(fname))
            {
                Stream stream = null;
                try
                {
                    IFormatter formatter;
                    stream = File.OpenRead(fname);
                    formatter = new SoapFormatter();
            
                    cPropertyBag PropBag = (cPropertyBag) formatter.Deserialize(stream);
                    stream.Close();
                    return (PropBag);
                }
                catch{if(stream != null) stream.Close(); return(new cPropertyBag());}
            }
            else
            { return (new cPropertyBag());
            }
        }

        public void SaveConfig()
        {
            Stream stream = null;
            try
            {
                IFormatter formatter;
                // File.Create replaces an existing file, so a failed write can leave it truncated.
                stream = File.Create("Config.xml");
                formatter = new SoapFormatter();

                formatter.Serialize(stream, this);
                stream.Close();
            }
            catch
            { if(stream != null) stream.Close(); MessageBox.Show("Error saving Config file", "Dots Game", MessageBoxButtons.OK, MessageBoxIcon.Warning); }
        }

        public int BxSpace
        {
            // The Hashtable indexer adds the key or replaces its value, so setting never throws
            // for an existing key.
            set { prop["BxSpace"] = value; }
            get { return ((int)prop["BxSpace"]); }
        }
        public int BySpace
        {
            set { prop["BySpace"] = value; }
            get { return ((int)prop["BySpace"]); }
        }
        public int BnX
        {
            set { prop["BnX"] = value; }
            get { return ((int)prop["BnX"]); }
        }
        public int BnY
        {
            set { prop["BnY"] = value; }
            get { return ((int)prop["BnY"]); }
        }
        public int BDotR
        {
            set { prop["BDotR"] = value; }
            get { return ((int)prop["BDotR"]); }
        }
        public int BLineW
        {
            set { prop["BLineW"] = value; }
            get { return ((int)prop["BLineW"]); }
        }

        public int Player0
        {
            set { prop["Player0"] = value; }
            get { return ((int)prop["Player0"]); }
        }       
        public int Player1
        {
            set { prop["Player1"] = value; }
            get { return ((int)prop["Player1"]); }
        }

    }
}

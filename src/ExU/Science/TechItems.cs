/*
 * Holds technology definitions read from an XML file and exposes them by index.
 * TechnologyManager.LoadFromFile scans for TechItem elements and hands the reader to a new
 * TechItem. That item consumes child elements up to its own closing tag and leaves the reader
 * there, so the outer scan continues after it. Each TechItem takes the next number from a static
 * counter as its ID at construction.
 */
using System;
using System.Xml;
using System.Collections;

namespace ExU.Science
{
	/// <summary>
	/// Objects of this type are stored in the TechItemStoreage
	/// </summary>
	public class TechItem
	{		
		public TechKategorie Kategorie
		{
			get
			{
				return _kategorie;
			}
		}
        

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public string Description
		{
			get
			{
				return _description;
			}
		}

		public int Value
		{
			get
			{
				return _value;
			}
		}

		public int Production
		{
			get
			{
				return _production;
			}
		}

		public int Science
		{
			get
			{
				return _science;
			}
		}

        public int ID
        {
            get
            {
                return _id;
            }
        }
                				
		public TechItem()
		{
            // IDs count up from 0 in construction order across all TechItem instances, including
            // ones never added to a manager.
            _id = s_NextID++;
		}

        public override string ToString()
        {
            return _name;
        }

        public void ReadTechItem( XmlTextReader xmlReader)
        {
            // Unknown child elements are read past without effect; the loop stops at the closing
            // TechItem tag, leaving the reader there for LoadFromFile.
            do
            {
                xmlReader.Read();
                if( xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch( xmlReader.Name)
                    {
                        case "Name":
                            _name = ReadXmlElement( xmlReader, xmlReader.Name);
                            break;
                        case "Description":
                            _description = ReadXmlElement( xmlReader, xmlReader.Name);
                            break;
                        case "Value":
                            // An empty or non-numeric Value element makes int.Parse throw a
                            // FormatException, and the same holds for Production and Science.
                            _value = int.Parse( ReadXmlElement( xmlReader, xmlReader.Name));
                            break;
                        case "Kategorie":
                            _kategorie = ParseKategorieString( ReadXmlElement( xmlReader, xmlReader.Name));
                            break;
                        case "Production":
                            _production = int.Parse( ReadXmlElement( xmlReader, xmlReader.Name));
                            break;
                        case "Science":
                            _science = int.Parse( ReadXmlElement( xmlReader, xmlReader.Name));
                            break;
                    }
                }
            }while( (xmlReader.NodeType != XmlNodeType.EndElement) || (xmlReader.Name != "TechItem"));
        }

        private TechKategorie ParseKategorieString( string str)
        {
            string kat;
            // An empty category maps to None; otherwise '|' separators become commas, the form
            // Enum.Parse accepts for combined flag values, e.g. "X|Y" becomes "X,Y". A name not in
            // TechKategorie makes Enum.Parse throw ArgumentException.
            if( str == "")
            {
                kat = "None";
            }
            else
            {
                kat = str.Replace( '|', ',');
            }

            return (TechKategorie)Enum.Parse( typeof( TechKategorie), kat);
        }

        /// <summary>
        /// Reads up to the end tag matching name and returns the last text node seen, or an empty
        /// string when the element has no text.
        /// </summary>
        private string ReadXmlElement( XmlTextReader xmlReader, string name)
        {
            string retVal = "";

            do
            {
                xmlReader.Read();
                if( xmlReader.NodeType == XmlNodeType.Text)
                {
                    retVal = xmlReader.Value;
                }
            }while( (xmlReader.NodeType != XmlNodeType.EndElement) || (xmlReader.Name != name));

            return retVal;
        }


		TechKategorie _kategorie = TechKategorie.None; //default value
		string _name;
		string _description;
		int _value = 0;
		int _production = 0;
		int _science = 0;
        int _id;
        static int s_NextID = 0;
	}


    
    /// <summary>
    /// Summary description for TechnologyManager.
    /// </summary>
    public class TechnologyManager
    {
        private static TechnologyManager s_instance = null;
        private ArrayList _techList = null;
        
        public TechnologyManager()
        {
            _techList = new ArrayList(100);
        }

        public void LoadFromFile( string fileName)
        {
            // The file name is resolved against DXUtil.MediaPath, and the resolver is cleared so
            // external resources such as DTDs are not fetched.
            XmlTextReader xmlReader = new XmlTextReader( DXUtil.MediaPath + fileName);
            xmlReader.XmlResolver = null;
            while( xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "TechItem" ) 
                {
                    TechItem techItem = new TechItem();
                    techItem.ReadTechItem( xmlReader);
                    // Items are appended, so loading twice lists every item twice, each with a
                    // fresh ID.
                    _techList.Add( techItem);
                }
            }

            xmlReader.Close();
        }

        static public TechnologyManager Instance
        {
            get
            {
                if( s_instance == null)
                    s_instance = new TechnologyManager();
                return s_instance;
            }
        }

        public int Count
        {
            get
            {
                return _techList.Count;
            }
        }

        public TechItem this[int index]
        {
            get
            {
                // Checked here so callers get IndexOutOfRangeException instead of the ArrayList's
                // ArgumentOutOfRangeException.
                if( index < 0 || index >= _techList.Count)
                {
                    throw new IndexOutOfRangeException("TechnologyManager: index out of range!");
                }
                return (TechItem)_techList[index];
            }            
        }
    }
}

/*
 * XML model for localization text: the root element "main" holds Group elements, and each Group
 * holds record elements. Each record has key, text and prefab child elements and an audio
 * attribute, for example <main><Group><record
 * audio="x"><key>k</key><text>t</text></record></Group></main>.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("main")]
public class LocalizationData
{
    /// <summary>
    /// XmlElement on an array makes each item a direct child element named Group, with no wrapping
    /// container element.
    /// </summary>
    [XmlElement("Group", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public Group[] Groups
    {
        get;
        set;
    }

    public class Group
    {
        [XmlElement("record", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Record[] Records
        {
            get;
			set;
        }

        [Serializable]
        [XmlType(AnonymousType = true)]
        public class Record
        {
			[XmlElement("key", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
			public string Key
            {
                get;
                set;
            }

			[XmlElement("text", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
			public string TextValue
            {
                get;
				set;
            }

			[XmlElement("prefab", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
			public string Prefab
            {
                get;
				set;
            }

			/// <summary>
			/// Read from an attribute on the record element, unlike the other three fields, which
			/// are child elements.
			/// </summary>
			[XmlAttribute("audio")]
			public string Audio {
				get;
				set;
			}
        }
    }
}

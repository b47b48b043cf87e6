/*
 * Holds one tool-task option: its name, display title, kind, required rule, current value, default
 * value and a control field. The Value setter keeps Number, Choice and FieldList values as given
 * and stores every other kind as its string, and IsRequired applies the required rule against
 * whether a job file exists.
 */
using System;
using System.Windows.Forms;

namespace DbViewer.ToolForms
{
	public class ToolTaskOption
	{
		string name;
		string title;

		ToolTaskOptionType type;
		ToolTaskOptionRequiredType required;
		Object value;
		object defaultValue;

		Control control;

		// CONSTRUCTORS
		
		public ToolTaskOption() {}

		public ToolTaskOption(string name, string title, ToolTaskOptionType type)
		{
			this.name    = name;
			this.title   = title;
			this.type    = type;
		}

		// PROPERTIES
		
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}
		public string Title
		{
			get
			{
				return this.title;
			}
			set
			{
				this.title = value;
			}
		}
		public ToolTaskOptionType Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}
		public ToolTaskOptionRequiredType Required
		{
			get
			{
				return this.required;
			}
			set
			{
				this.required = value;
			}
		}
		public object Value
		{
			get
			{
				return this.value;
			}
			set
			{
				// Null is stored as is, with no conversion to a string.
				if (value != null)
				{
					switch (type)
					{
						case ToolTaskOptionType.Number:
						case ToolTaskOptionType.Choice:
						case ToolTaskOptionType.FieldList:
							this.value = value;
							break;
						// For a kind outside the three above, an integer 5 is stored as the string
						// "5".
						default:
							this.value = value.ToString();
							break;
					}
				}
				else
				{
					this.value = null;
				}
			}
		}
        public object DefaultValue
        {
            get
            {
                return defaultValue;
            }
            set
            {
                defaultValue = value;
            }
        }
		
		// METHODS
		
		public bool IsRequired(bool jobFileExist)
		{
			// Always gives true; WithoutJobFile gives true only when no job file exists; any other
			// setting gives false.
			bool returnValue = false;

			switch (this.required)
			{
				case ToolTaskOptionRequiredType.Always:
					returnValue = true;
					break;
				case ToolTaskOptionRequiredType.WithoutJobFile:
					if (!jobFileExist)
					{
						returnValue = true;
					}
					break;
			}

			return returnValue;
		}
	}
}

using System;

namespace RenveZa.Collection
{
    /// <summary>
    /// A name and value pair for data binding: Name is the display member, Value the value member.
    /// </summary>
    public class Part
    {
        private string name;
        private object value;

        public Part(string name, object value)
        {
            this.name = name;
            this.value = value;
        }

        public string Name
        {
            get { return name; }
        }

        public object Value
        {
            get { return value; }
        }
    }
}

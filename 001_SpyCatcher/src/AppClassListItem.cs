namespace SpyCatcher
{
    /// <summary>
    /// An application category in a combo or list box: shows the category's name and carries its
    /// id.
    /// </summary>
    public class AppClassListItem
    {
        private readonly uint id;
        private readonly string name;

        public AppClassListItem(uint id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public uint Id
        {
            get { return id; }
        }

        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Items are equal when their ids match, whatever the name, so that a new item such as
        /// (98, "Trusted") selects the list's entry for class 98.
        /// </summary>
        public override bool Equals(object obj)
        {
            AppClassListItem other = obj as AppClassListItem;
            if (other != null)
                return other.id == this.id;
            else
                return false;
        }

        public override int GetHashCode()
        {
            return id.GetHashCode();
        }
    }
}

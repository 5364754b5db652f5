using System;

namespace ImageStoreNET.Classes.Data
{
    /// <summary>
    /// An image category; categories are equal when their ids are.
    /// </summary>
    [Serializable]
    public class Category
    {
        public Category() { }

        public Category(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public override bool Equals(object obj)
        {
            Category other = obj as Category;
            return other != null && other.Id == Id;
        }

        public override int GetHashCode()
        {
            return Id;
        }
    }
}

/*
 * Holds a category name with an integer id, where equality and hash codes use only the id.
 */
using System;

namespace DrataRo.SmartBrowser.DAL.LibraryReaders.LibraryControllers {
	public class CategoryNameAndId:IEquatable<CategoryNameAndId> {
		public string Name { get; set; }
		public int Id { get; set; } = -1;

		public CategoryNameAndId(string name, int id) {
			Name = name;
			Id = id;
		}

		public override bool Equals(object obj) {
			return Equals(obj as CategoryNameAndId);
		}

		public bool Equals(CategoryNameAndId other) {
			// A null other gives a null int?, so the comparison is false.
			return Id == other?.Id;
		}

		public override int GetHashCode() {
			return Id.GetHashCode();
		}
	}
}

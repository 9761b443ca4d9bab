namespace SliQDB { }

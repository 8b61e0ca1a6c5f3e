// Stand-in for DevExpress XtraEditors (not served by any registry): the repository items that a
// grid or tree list keeps for its columns.
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemCollection : Collection<RepositoryItem>
	{
		public void AddRange(RepositoryItem[] items) { foreach(var item in items) Add(item); }
	}
}

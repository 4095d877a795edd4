// Stand-in for the plug-ins' event library (UnionAssets FLE): an event carrying data.
namespace UnionAssets.FLE {
	public class CEvent {
		public object data;
	}
}

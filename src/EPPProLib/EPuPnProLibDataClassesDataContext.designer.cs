#pragma warning disable 1591

namespace EPPProLib {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;

	internal partial class EPuPnProLibDataClassesDataContext
	{
	}
}
#pragma warning restore 1591

/*
 * Internal flag: OrderBy passes Ascending, OrderByDescending passes Descending.
 */
namespace UniLinq
{
	internal enum SortDirection
	{
		Ascending,
		Descending
	}
}

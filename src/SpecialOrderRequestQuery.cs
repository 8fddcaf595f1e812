/*
 * LINQ filters over special order requests, evaluated lazily when enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class SpecialOrderRequestQuery
{
    /// <summary>
    /// Drops requests whose type is "Recipe" in any letter case.
    /// </summary>
    public static IEnumerable<SpecialOrderRequest> FilterItems(this IEnumerable<SpecialOrderRequest> requests)
    {
        return from req in requests
            where !string.Equals(req.RequestType, "Recipe", StringComparison.OrdinalIgnoreCase)
            select req;
    }

    /// <summary>
    /// Keeps only accomplished requests.
    /// </summary>
    public static IEnumerable<SpecialOrderRequest> FilterAccomplished(this IEnumerable<SpecialOrderRequest> requests)
    {
        return from req in requests
            where req.IsAccomplished
            select req;
    }
}

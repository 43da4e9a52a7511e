// Stand-in for Ardalis.Specification.EntityFrameworkCore (not served here): only WithSpecification,
// handing on to the evaluators of the served Ardalis.Specification package.
namespace Ardalis.Specification.EntityFrameworkCore;

public static class SpecificationQueryableExtensions
{
    private static readonly IEvaluator[] Evaluators =
    [
        WhereEvaluator.Instance,
        OrderEvaluator.Instance,
        PaginationEvaluator.Instance,
    ];

    public static IQueryable<T> WithSpecification<T>(this IQueryable<T> source, ISpecification<T> specification) where T : class
    {
        foreach (var evaluator in Evaluators)
        {
            source = evaluator.GetQuery(source, specification);
        }
        return source;
    }
}

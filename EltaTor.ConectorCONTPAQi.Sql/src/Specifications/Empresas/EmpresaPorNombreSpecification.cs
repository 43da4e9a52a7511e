/*
 * Filters Empresas to rows whose CNOMBREEMPRESA equals the given name; several rows can match.
 */
using Ardalis.Specification;

namespace EltaTor.ConectorCONTPAQi.Sql.Specifications.Empresas;

public sealed class EmpresaPorNombreSpecification : Specification<Models.Generales.Empresas>
{
    public EmpresaPorNombreSpecification(string nombre)
    {
        Query.Where(e => e.CNOMBREEMPRESA == nombre);
    }
}

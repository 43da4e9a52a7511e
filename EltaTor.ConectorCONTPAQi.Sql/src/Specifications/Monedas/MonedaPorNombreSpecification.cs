/*
 * Filters admMonedas by CNOMBREMONEDA equal to the name; that column is not the key, so more than
 * one row can match.
 */
using Ardalis.Specification;
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

namespace EltaTor.ConectorCONTPAQi.Sql.Specifications.Monedas;

public sealed class MonedaPorNombreSpecification : Specification<admMonedas>
{
    public MonedaPorNombreSpecification(string nombre)
    {
        Query.Where(m => m.CNOMBREMONEDA == nombre);
    }
}

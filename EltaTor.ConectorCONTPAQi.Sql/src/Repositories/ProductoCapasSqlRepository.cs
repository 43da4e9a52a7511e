/*
 * Lists the stock layers of one product in one warehouse, either as CapasProductos entities built
 * by raw SQL or as T projected through AutoMapper. The entity version merges two sources into one
 * row shape: layer rows with stock above zero and serial-number rows whose state is 1, each joined
 * to its product and warehouse. The generic version instead queries the CapasProductos set through
 * CapasPorIdProductoYAlmacenSpecificacion and projection, with no raw SQL.
 */
using EltaTor.ConectorCONTPAQi.Sql.Contexts;
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;
using EltaTor.ConectorCONTPAQi.Sql.Repositories.Common;
using Microsoft.EntityFrameworkCore;
using Ardalis.Specification.EntityFrameworkCore;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using EltaTor.ConectorCONTPAQi.Sql.Specifications.ProductosCapas;
using EltaTor.ConectorCONTPAQi.Sdk.Abstractions.Repositories;

namespace EltaTor.ConectorCONTPAQi.Sql.Repositories;

public sealed class ProductoCapasSqlRepository : ContpaqiComercialSqlRepositoryBase<CapasProductos>, IProductoCapasRepository<CapasProductos>
{
    private readonly ContpaqiComercialEmpresaDbContext _context;

    public ProductoCapasSqlRepository(ContpaqiComercialEmpresaDbContext context) : base(context)
    {
        _context = context;
    }

    /// <summary>
    /// Each result row stands for either a layer or a single serial number: layer rows carry
    /// CIDSERIE 0 and an empty CNUMEROSERIE, and serial rows carry CIDCAPA 0. Example: a product
    /// with two lots in stock and three active serials in the warehouse gives five rows, the three
    /// serial rows each reporting CEXISTENCIA 1, ctipocapa 1 and CFECHA taken from the expiry date.
    /// </summary>
    public List<CapasProductos> BuscarPorIdProductoYIdAlmacen(int idProducto, int idAlmacen)
    {
        // FromSqlRaw binds idProducto to @p0 and idAlmacen to @p1 as parameters, so the ids are
        // not spliced into the SQL text. Both SELECT lists must keep the same columns in the same
        // order, with names matching what CapasProductos maps, or the UNION or the materialization
        // fails. UNION also drops rows that are identical in every column.
        return _context.CapasProductos
            .FromSqlRaw(@"SELECT
    admAlmacenes.CIDALMACEN,
    admProductos.CIDPRODUCTO,
    admAlmacenes.CCODIGOALMACEN,
    admAlmacenes.CNOMBREALMACEN,
    admProductos.CCODIGOPRODUCTO AS codigoproducto,
    admProductos.CNOMBREPRODUCTO AS descripcion,
    admCapasProducto.CNUMEROLOTE,
    admCapasProducto.CPEDIMENTO,
    '' AS CNUMEROSERIE,
    admCapasProducto.CEXISTENCIA,
    admCapasProducto.CIDCAPA,
    0 AS CIDSERIE,
    admCapasProducto.ctipocapa,
    admCapasProducto.CFECHA,
    admCapasProducto.CFECHACADUCIDAD,
    admCapasProducto.CFECHAFABRICACION,
    admCapasProducto.CADUANA,
    admCapasProducto.CFECHAPEDIMENTO,
    admCapasProducto.CTIPOCAMBIO,
    admCapasProducto.CCOSTO,
    admCapasProducto.CNUMADUANA,
    admCapasProducto.CCLAVESAT
FROM
    admProductos
INNER JOIN
    admCapasProducto ON admProductos.CIDPRODUCTO = admCapasProducto.CIDPRODUCTO
INNER JOIN
    admAlmacenes ON admCapasProducto.CIDALMACEN = admAlmacenes.CIDALMACEN
WHERE
    admCapasProducto.CEXISTENCIA > 0
    --AND admCapasProducto.CIDCAPA = @CIDCAPA
    --AND admCapasProducto.CIDCAPA = 0
    --AND 0 = @CIDSERIE
    AND admProductos.CIDPRODUCTO = @p0
    AND admAlmacenes.CIDALMACEN = @p1
    --AND admProductos.CCODIGOPRODUCTO = @CCODIGOPRODUCTO
    --AND admCapasProducto.CNUMEROLOTE = @CNUMEROLOTE
    --AND admCapasProducto.CPEDIMENTO = @CPEDIMENTO
    --AND admCapasProducto.CNUMEROLOTE = ''
    --AND '' = @CNUMEROSERIE

UNION

SELECT
    admAlmacenes.CIDALMACEN,
    admProductos.CIDPRODUCTO,
    admAlmacenes.CCODIGOALMACEN,
    admAlmacenes.CNOMBREALMACEN,
    admProductos.CCODIGOPRODUCTO AS codigoproducto,
    admProductos.CNOMBREPRODUCTO AS descripcion,
    admNumerosSerie.CNUMEROLOTE,
    admNumerosSerie.CPEDIMENTO,
    admNumerosSerie.CNUMEROSERIE,
    1 AS CEXISTENCIA,
    0 AS CIDCAPA,
    admNumerosSerie.CIDSERIE,
    1 AS ctipocapa,
    admNumerosSerie.CFECHACADUCIDAD AS CFECHA,
    admNumerosSerie.CFECHACADUCIDAD,
    admNumerosSerie.CFECHAFABRICACION,
    admNumerosSerie.CADUANA,
    admNumerosSerie.CFECHAPEDIMENTO,
    admNumerosSerie.CTIPOCAMBIO,
    admNumerosSerie.CCOSTO,
    admNumerosSerie.CNUMADUANA,
    admNumerosSerie.CCLAVESAT
FROM
    admProductos
INNER JOIN
    admNumerosSerie ON admProductos.CIDPRODUCTO = admNumerosSerie.CIDPRODUCTO
INNER JOIN
    admAlmacenes ON admNumerosSerie.CIDALMACEN = admAlmacenes.CIDALMACEN
WHERE
    admNumerosSerie.CESTADO = 1
    --AND admNumerosSerie.CIDSERIE = @CIDSERIE
    --AND admNumerosSerie.CIDSERIE = 0
    --AND 0 = @CIDCAPA
    AND admProductos.CIDPRODUCTO = @p0
    AND admAlmacenes.CIDALMACEN = @p1
    --AND admProductos.CCODIGOPRODUCTO = @CCODIGOPRODUCTO
    --AND admNumerosSerie.CNUMEROLOTE = @CNUMEROLOTE
    --AND admNumerosSerie.CPEDIMENTO = @CPEDIMENTO
    --AND admNumerosSerie.CNUMEROSERIE = @CNUMEROSERIE
    ",idProducto,idAlmacen)
            .ToList();
    }
    
}
public sealed class ProductoCapasSqlRepository<T> : ContpaqiComercialSqlRepositoryBase<CapasProductos, T>, IProductoCapasRepository<T> where T : class, new()
{
    private readonly ContpaqiComercialEmpresaDbContext _context;
    private readonly IMapper _mapper;
    public ProductoCapasSqlRepository(ContpaqiComercialEmpresaDbContext context, IMapper mapper) : base(context, mapper)
    {
        _context = context;
        _mapper = mapper;
    }

    public List<T> BuscarPorIdProductoYIdAlmacen(int idProducto, int idAlmacen)
    {
        // Here the filtering is done by the specification over the CapasProductos set rather than
        // by the hand-written union, and ProjectTo maps each row to T within the query.
        var specification = new CapasPorIdProductoYAlmacenSpecificacion(idProducto, idAlmacen);
        return _context.CapasProductos
            .WithSpecification(specification)
            .ProjectTo<T>(_mapper.ConfigurationProvider)
            .ToList();
    }
}

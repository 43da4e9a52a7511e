/*
 * Reads per-variant stock and characteristic values for one product in one warehouse from the
 * company database through Entity Framework Core. The non-generic repository runs a hand-written
 * SQL query that sums movement units into stock and joins three characteristic values per variant,
 * returning CaracteristicasProductos rows. The generic one filters the same entity set through a
 * specification and uses AutoMapper to project each row to a type the caller chooses. Each class
 * has a paged form with nine rows a page and an unpaged form. Both pass their DbContext to the
 * base class and also keep it to query directly, and every method runs its query at once with
 * ToList.
 */
using Ardalis.Specification.EntityFrameworkCore;
using AutoMapper.QueryableExtensions;
using EltaTor.ConectorCONTPAQi.Sdk.Abstractions.Repositories;
using EltaTor.ConectorCONTPAQi.Sql.Contexts;
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;
using EltaTor.ConectorCONTPAQi.Sql.Repositories.Common;
using Microsoft.EntityFrameworkCore;


namespace EltaTor.ConectorCONTPAQi.Sql.Repositories;

/// <summary>
/// Repository over the company database that returns characteristic rows as the
/// CaracteristicasProductos entity itself; the generic class below returns caller-chosen types.
/// </summary>
public sealed class ProductoCaracteristicasSqlRepository : ContpaqiComercialSqlRepositoryBase<CaracteristicasProductos>, IProductoCaracteristicasRepository<CaracteristicasProductos>
{
    /// <summary>
    /// This is the same context instance handed to the base constructor, so queries built here and
    /// any the base class runs share one context.
    /// </summary>
    private readonly ContpaqiComercialEmpresaDbContext _context;

    /// <summary>
    /// The context is the only dependency, and the constructor stores it in two places: the base
    /// class and the field above.
    /// </summary>
    public ProductoCaracteristicasSqlRepository(ContpaqiComercialEmpresaDbContext context)
        : base(context)
    {
        _context = context;
    }

    /// <summary>
    /// The SQL takes admProductosDetalles rows whose parent is the given product and joins their
    /// movements in the given warehouse. It sums units as stock: CAFECTAEXISTENCIA 1 adds and 2
    /// subtracts, so a movement of 5 units with code 1 and one of 2 units with code 2 give 3.
    /// Movements whose CIDMOVTOOWNER matches a movement of a cancelled document are left out. The
    /// inner joins drop any variant that has no value row for one of its three characteristic ids.
    /// The variant's own id is aliased to CIDCaracteristica and the parent id to CIDPRODUCTO.
    /// </summary>
    public List<CaracteristicasProductos> BuscarValoresCaracteristicasPorIdProductoYIdAlmacen(int idProducto, int idAlmacen, int seleccionPaginada)
    {
        // Page size is fixed at 9 and seleccionPaginada is zero-based: page 2 skips 18 rows and
        // takes rows 19 to 27. The raw SQL has no ORDER BY, so rows may fall on different pages
        // between calls. A negative page makes Skip negative, and a large page number can overflow
        // the product of the page and 9.
        return _context.CaracteristicasProductos.FromSqlRaw("SELECT        \r\n    admMovimientos.CIDPRODUCTO AS CIDCaracteristica, admMovimientos.CIDALMACEN, admAlmacenes.CCODIGOALMACEN, admAlmacenes.CNOMBREALMACEN,\r\n    SUM(CASE WHEN cAfectaExistencia = 1 THEN cUnidades WHEN cAfectaExistencia = 2 THEN 0 - cUnidades ELSE 0 END) AS existencia, \r\n    admProductos.CCODIGOPRODUCTO AS codigoproducto, admProductos.CNOMBREPRODUCTO AS descripcion, admProductosDetalles.CIDVALORCARACTERISTICA1, \r\n    admProductosDetalles.CIDVALORCARACTERISTICA2, admProductosDetalles.CIDVALORCARACTERISTICA3, admCaracteristicasValores_1.CVALORCARACTERISTICA AS CVALORCARACTERISTICA1,\r\n    admCaracteristicasValores_1.CNEMOCARACTERISTICA AS CNEMOCARACTERISTICA1, admCaracteristicasValores_2.CVALORCARACTERISTICA AS CVALORCARACTERISTICA2,\r\n    admCaracteristicasValores_2.CNEMOCARACTERISTICA AS CNEMOCARACTERISTICA2, admCaracteristicasValores_3.CVALORCARACTERISTICA AS CVALORCARACTERISTICA3,\r\n    admCaracteristicasValores_3.CNEMOCARACTERISTICA AS CNEMOCARACTERISTICA3, admProductosDetalles.CIDPRODUCTOPADRE AS CIDPRODUCTO\r\nFROM admProductosDetalles \r\nINNER JOIN admMovimientos ON admMovimientos.CIDPRODUCTO = admProductosDetalles.CIDPRODUCTO \r\nINNER JOIN admAlmacenes ON admMovimientos.CIDALMACEN = admAlmacenes.CIDALMACEN \r\nINNER JOIN admProductos ON admProductosDetalles.CIDPRODUCTOPADRE = admProductos.CIDPRODUCTO \r\nINNER JOIN admCaracteristicasValores AS admCaracteristicasValores_1 ON admProductosDetalles.CIDVALORCARACTERISTICA1 = admCaracteristicasValores_1.CIDVALORCARACTERISTICA \r\nINNER JOIN admCaracteristicasValores AS admCaracteristicasValores_2 ON admProductosDetalles.CIDVALORCARACTERISTICA2 = admCaracteristicasValores_2.CIDVALORCARACTERISTICA \r\nINNER JOIN admCaracteristicasValores AS admCaracteristicasValores_3 ON admProductosDetalles.CIDVALORCARACTERISTICA3 = admCaracteristicasValores_3.CIDVALORCARACTERISTICA\r\nWHERE (admMovimientos.CAFECTAEXISTENCIA IN (1, 2)) \r\n        AND (admMovimientos.CIDMOVTOOWNER NOT IN (SELECT admMovimientos.CIDMOVIMIENTO \r\n                                                    FROM admDocumentos INNER JOIN admMovimientos ON admMovimientos.CIDDOCUMENTO = admDocumentos.CIDDOCUMENTO\r\n                                                    WHERE (admDocumentos.CCANCELADO = 1)\r\n                                                  )\r\n            ) AND (admProductosDetalles.CIDPRODUCTOPADRE <> 0\r\n        ) AND admProductosDetalles.CIDPRODUCTOPADRE = @p0  AND admAlmacenes.CIDALMACEN = @p1\r\nGROUP BY \r\n    admMovimientos.CIDPRODUCTO, admMovimientos.CIDALMACEN, admAlmacenes.CCODIGOALMACEN, admAlmacenes.CNOMBREALMACEN, admProductos.CCODIGOPRODUCTO,\r\n    admProductos.CNOMBREPRODUCTO, admProductosDetalles.CIDVALORCARACTERISTICA1, admProductosDetalles.CIDVALORCARACTERISTICA2, \r\n    admProductosDetalles.CIDVALORCARACTERISTICA3, admCaracteristicasValores_1.CVALORCARACTERISTICA, admCaracteristicasValores_1.CNEMOCARACTERISTICA, \r\n    admCaracteristicasValores_2.CVALORCARACTERISTICA, admCaracteristicasValores_2.CNEMOCARACTERISTICA, admCaracteristicasValores_3.CVALORCARACTERISTICA, \r\n    admCaracteristicasValores_3.CNEMOCARACTERISTICA, admProductosDetalles.CIDPRODUCTOPADRE", idProducto, idAlmacen).Skip(seleccionPaginada * 9).Take(9).ToList();
    }

    /// <summary>
    /// Same query as the paged method without Skip/Take, so it returns every variant row for the
    /// product and warehouse; both SQL strings must change together to keep the results in line.
    /// </summary>
    public List<CaracteristicasProductos> BuscarValoresCaracteristicasPorIdProductoYIdAlmacenSinPaginacion(int idProducto, int idAlmacen)
    {
        // FromSqlRaw binds idProducto to @p0 and idAlmacen to @p1 by position and sends them as
        // database parameters, not as query text. A product or warehouse with no qualifying
        // movements yields an empty list.
        return _context.CaracteristicasProductos.FromSqlRaw("SELECT        \r\n    admMovimientos.CIDPRODUCTO AS CIDCaracteristica, admMovimientos.CIDALMACEN, admAlmacenes.CCODIGOALMACEN, admAlmacenes.CNOMBREALMACEN,\r\n    SUM(CASE WHEN cAfectaExistencia = 1 THEN cUnidades WHEN cAfectaExistencia = 2 THEN 0 - cUnidades ELSE 0 END) AS existencia, \r\n    admProductos.CCODIGOPRODUCTO AS codigoproducto, admProductos.CNOMBREPRODUCTO AS descripcion, admProductosDetalles.CIDVALORCARACTERISTICA1, \r\n    admProductosDetalles.CIDVALORCARACTERISTICA2, admProductosDetalles.CIDVALORCARACTERISTICA3, admCaracteristicasValores_1.CVALORCARACTERISTICA AS CVALORCARACTERISTICA1,\r\n    admCaracteristicasValores_1.CNEMOCARACTERISTICA AS CNEMOCARACTERISTICA1, admCaracteristicasValores_2.CVALORCARACTERISTICA AS CVALORCARACTERISTICA2,\r\n    admCaracteristicasValores_2.CNEMOCARACTERISTICA AS CNEMOCARACTERISTICA2, admCaracteristicasValores_3.CVALORCARACTERISTICA AS CVALORCARACTERISTICA3,\r\n    admCaracteristicasValores_3.CNEMOCARACTERISTICA AS CNEMOCARACTERISTICA3, admProductosDetalles.CIDPRODUCTOPADRE AS CIDPRODUCTO\r\nFROM admProductosDetalles \r\nINNER JOIN admMovimientos ON admMovimientos.CIDPRODUCTO = admProductosDetalles.CIDPRODUCTO \r\nINNER JOIN admAlmacenes ON admMovimientos.CIDALMACEN = admAlmacenes.CIDALMACEN \r\nINNER JOIN admProductos ON admProductosDetalles.CIDPRODUCTOPADRE = admProductos.CIDPRODUCTO \r\nINNER JOIN admCaracteristicasValores AS admCaracteristicasValores_1 ON admProductosDetalles.CIDVALORCARACTERISTICA1 = admCaracteristicasValores_1.CIDVALORCARACTERISTICA \r\nINNER JOIN admCaracteristicasValores AS admCaracteristicasValores_2 ON admProductosDetalles.CIDVALORCARACTERISTICA2 = admCaracteristicasValores_2.CIDVALORCARACTERISTICA \r\nINNER JOIN admCaracteristicasValores AS admCaracteristicasValores_3 ON admProductosDetalles.CIDVALORCARACTERISTICA3 = admCaracteristicasValores_3.CIDVALORCARACTERISTICA\r\nWHERE (admMovimientos.CAFECTAEXISTENCIA IN (1, 2)) \r\n        AND (admMovimientos.CIDMOVTOOWNER NOT IN (SELECT admMovimientos.CIDMOVIMIENTO \r\n                                                    FROM admDocumentos INNER JOIN admMovimientos ON admMovimientos.CIDDOCUMENTO = admDocumentos.CIDDOCUMENTO\r\n                                                    WHERE (admDocumentos.CCANCELADO = 1)\r\n                                                  )\r\n            ) AND (admProductosDetalles.CIDPRODUCTOPADRE <> 0\r\n        ) AND admProductosDetalles.CIDPRODUCTOPADRE = @p0  AND admAlmacenes.CIDALMACEN = @p1\r\nGROUP BY \r\n    admMovimientos.CIDPRODUCTO, admMovimientos.CIDALMACEN, admAlmacenes.CCODIGOALMACEN, admAlmacenes.CNOMBREALMACEN, admProductos.CCODIGOPRODUCTO,\r\n    admProductos.CNOMBREPRODUCTO, admProductosDetalles.CIDVALORCARACTERISTICA1, admProductosDetalles.CIDVALORCARACTERISTICA2, \r\n    admProductosDetalles.CIDVALORCARACTERISTICA3, admCaracteristicasValores_1.CVALORCARACTERISTICA, admCaracteristicasValores_1.CNEMOCARACTERISTICA, \r\n    admCaracteristicasValores_2.CVALORCARACTERISTICA, admCaracteristicasValores_2.CNEMOCARACTERISTICA, admCaracteristicasValores_3.CVALORCARACTERISTICA, \r\n    admCaracteristicasValores_3.CNEMOCARACTERISTICA, admProductosDetalles.CIDPRODUCTOPADRE", idProducto, idAlmacen).ToList();
    }
}

/// <summary>
/// Reads the mapped CaracteristicasProductos set through a specification instead of raw SQL and
/// returns each row as T. The constraint requires T to be a reference type with a public
/// parameterless constructor.
/// </summary>
public sealed class ProductoCaracteristicasSqlRepository<T> : ContpaqiComercialSqlRepositoryBase<CaracteristicasProductos, T>, IProductoCaracteristicasRepository<T>
    where T : class, new()
{
    /// <summary>
    /// Kept alongside the base class's copy so the methods here can compose their own queries on
    /// the CaracteristicasProductos set.
    /// </summary>
    private readonly ContpaqiComercialEmpresaDbContext _context;
    /// <summary>
    /// Supplies the ConfigurationProvider that ProjectTo uses to turn each entity into T inside the
    /// query rather than after loading.
    /// </summary>
    private readonly AutoMapper.IMapper _mapper;
    /// <summary>
    /// Both dependencies also go to the base constructor, so the base and these methods work with
    /// the same context and mapper instances.
    /// </summary>
    public ProductoCaracteristicasSqlRepository(ContpaqiComercialEmpresaDbContext context, AutoMapper.IMapper mapper)
        : base(context, mapper)
    {
        _context = context;
        _mapper = mapper;
    }

    /// <summary>
    /// Nine rows a page with a zero-based seleccionPaginada, as in the untyped repository; the
    /// filtering comes from the specification, not from the raw SQL above.
    /// </summary>
    public List<T> BuscarValoresCaracteristicasPorIdProductoYIdAlmacen(int idProducto, int idAlmacen, int seleccionPaginada)
    {
        // ProjectTo builds the projection into the query, so T needs an AutoMapper map from
        // CaracteristicasProductos that can be translated to SQL, or the query fails when it runs.
        return _context.CaracteristicasProductos.WithSpecification(new Specifications.ProductosCaracteristicas.CaracteristicasPorIdProductoYAlmacenSpecification(idProducto, idAlmacen)).Skip(seleccionPaginada * 9).Take(9).ProjectTo<T>(_mapper.ConfigurationProvider).ToList();
    }
    /// <summary>
    /// This is the unpaged counterpart of the method above. It applies the same specification with
    /// no Skip or Take, so the number of rows is limited only by the filter.
    /// </summary>
    public List<T> BuscarValoresCaracteristicasPorIdProductoYIdAlmacenSinPaginacion(int idProducto, int idAlmacen)
    {
        // A new specification is built from the two ids on every call, and WithSpecification
        // applies its criteria before the projection. As in the paged method, a missing or
        // untranslatable map to T surfaces only when ToList runs.
        return _context.CaracteristicasProductos.WithSpecification(new Specifications.ProductosCaracteristicas.CaracteristicasPorIdProductoYAlmacenSpecification(idProducto, idAlmacen)).ProjectTo<T>(_mapper.ConfigurationProvider).ToList();
    }
}

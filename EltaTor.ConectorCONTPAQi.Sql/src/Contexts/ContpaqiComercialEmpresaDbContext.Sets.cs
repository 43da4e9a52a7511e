/*
 * Declares the company database's sets: five tables mapped with one key column each, and two
 * keyless sets whose rows come from fixed SQL queries. The constructor keeps the
 * ConnectionStringService singleton, which the assistant context also reads. Keyless sets can be
 * queried but not tracked or saved, so CapasProductos and CaracteristicasProductos are read-only.
 * Specifications add WHERE conditions, and EF Core composes them over each raw query by wrapping
 * it as a subquery.
 */
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;
using Microsoft.EntityFrameworkCore;

namespace EltaTor.ConectorCONTPAQi.Sql.Contexts;

public partial class ContpaqiComercialEmpresaDbContext
{
    private readonly ConnectionStringService _connectionService;

    /// <summary>
    /// The context factory registered in Registro builds this context and supplies the singleton
    /// ConnectionStringService from the container.
    /// </summary>
    public ContpaqiComercialEmpresaDbContext(ConnectionStringService connectionService)
    {
        _connectionService = connectionService;
    }

    public virtual DbSet<admMonedas> admMonedas { get; set; }
    public virtual DbSet<admMovimientos> admMovimientos { get; set; }
    public virtual DbSet<admParametros> admParametros { get; set; }
    public virtual DbSet<admProductos> admProductos { get; set; }
    public virtual DbSet<admNumerosSerie> admNumerosSerie { get; set; }
    public virtual DbSet<CapasProductos> CapasProductos { get; set; }
    public virtual DbSet<CaracteristicasProductos> CaracteristicasProductos { get; set; }

    /// <summary>
    /// Each table entity gets its single id column as its key. CapasProductos merges two sources.
    /// The first is layers from admCapasProducto with CEXISTENCIA above zero, where the serial
    /// columns are filled with '' and 0. The second is serials from admNumerosSerie with CESTADO =
    /// 1, each counted as one unit with CIDCAPA 0, ctipocapa 1 and CFECHA taken from
    /// CFECHACADUCIDAD. For example, a layer of 5 units plus two active serials of the same product
    /// in one warehouse gives three rows, with CEXISTENCIA 5, 1 and 1. UNION, not UNION ALL, drops
    /// rows that match in every column.
    /// </summary>
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<admMonedas>().HasKey(e => e.CIDMONEDA);
        modelBuilder.Entity<admMovimientos>().HasKey(e => e.CIDMOVIMIENTO);
        modelBuilder.Entity<admParametros>().HasKey(e => e.CIDEMPRESA);
        modelBuilder.Entity<admProductos>().HasKey(e => e.CIDPRODUCTO);
        // The admNumerosSerie table is mapped here without a CESTADO filter, unlike the serial
        // half of the CapasProductos query below.
        modelBuilder.Entity<admNumerosSerie>().HasKey(e => e.CIDSERIE);
        // The typed repositories filter these through a specification, so each is the untyped
        // repository's query less its product and warehouse parameters.
        modelBuilder.Entity<CapasProductos>().HasNoKey().ToSqlQuery(@"SELECT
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
");
        // Sums stock for each movement product and warehouse: CAFECTAEXISTENCIA 1 adds cUnidades
        // and 2 subtracts it, so 10 in and 3 out give existencia 7. It leaves out movements whose
        // CIDMOVTOOWNER is a movement of a document with CCANCELADO = 1, and it keeps only details
        // with a nonzero CIDPRODUCTOPADRE. CIDPRODUCTO holds the parent product's id and
        // CIDCaracteristica the detail product's id. The three inner joins to
        // admCaracteristicasValores drop any detail whose value id has no matching row.
        modelBuilder.Entity<CaracteristicasProductos>().HasNoKey().ToSqlQuery(@"SELECT
    admMovimientos.CIDPRODUCTO AS CIDCaracteristica, admMovimientos.CIDALMACEN, admAlmacenes.CCODIGOALMACEN, admAlmacenes.CNOMBREALMACEN,
    SUM(CASE WHEN cAfectaExistencia = 1 THEN cUnidades WHEN cAfectaExistencia = 2 THEN 0 - cUnidades ELSE 0 END) AS existencia,
    admProductos.CCODIGOPRODUCTO AS codigoproducto, admProductos.CNOMBREPRODUCTO AS descripcion, admProductosDetalles.CIDVALORCARACTERISTICA1,
    admProductosDetalles.CIDVALORCARACTERISTICA2, admProductosDetalles.CIDVALORCARACTERISTICA3, admCaracteristicasValores_1.CVALORCARACTERISTICA AS CVALORCARACTERISTICA1,
    admCaracteristicasValores_1.CNEMOCARACTERISTICA AS CNEMOCARACTERISTICA1, admCaracteristicasValores_2.CVALORCARACTERISTICA AS CVALORCARACTERISTICA2,
    admCaracteristicasValores_2.CNEMOCARACTERISTICA AS CNEMOCARACTERISTICA2, admCaracteristicasValores_3.CVALORCARACTERISTICA AS CVALORCARACTERISTICA3,
    admCaracteristicasValores_3.CNEMOCARACTERISTICA AS CNEMOCARACTERISTICA3, admProductosDetalles.CIDPRODUCTOPADRE AS CIDPRODUCTO
FROM admProductosDetalles
INNER JOIN admMovimientos ON admMovimientos.CIDPRODUCTO = admProductosDetalles.CIDPRODUCTO
INNER JOIN admAlmacenes ON admMovimientos.CIDALMACEN = admAlmacenes.CIDALMACEN
INNER JOIN admProductos ON admProductosDetalles.CIDPRODUCTOPADRE = admProductos.CIDPRODUCTO
INNER JOIN admCaracteristicasValores AS admCaracteristicasValores_1 ON admProductosDetalles.CIDVALORCARACTERISTICA1 = admCaracteristicasValores_1.CIDVALORCARACTERISTICA
INNER JOIN admCaracteristicasValores AS admCaracteristicasValores_2 ON admProductosDetalles.CIDVALORCARACTERISTICA2 = admCaracteristicasValores_2.CIDVALORCARACTERISTICA
INNER JOIN admCaracteristicasValores AS admCaracteristicasValores_3 ON admProductosDetalles.CIDVALORCARACTERISTICA3 = admCaracteristicasValores_3.CIDVALORCARACTERISTICA
WHERE (admMovimientos.CAFECTAEXISTENCIA IN (1, 2))
        AND (admMovimientos.CIDMOVTOOWNER NOT IN (SELECT admMovimientos.CIDMOVIMIENTO
                                                    FROM admDocumentos INNER JOIN admMovimientos ON admMovimientos.CIDDOCUMENTO = admDocumentos.CIDDOCUMENTO
                                                    WHERE (admDocumentos.CCANCELADO = 1)
                                                  )
            ) AND (admProductosDetalles.CIDPRODUCTOPADRE <> 0
        )
GROUP BY
    admMovimientos.CIDPRODUCTO, admMovimientos.CIDALMACEN, admAlmacenes.CCODIGOALMACEN, admAlmacenes.CNOMBREALMACEN, admProductos.CCODIGOPRODUCTO,
    admProductos.CNOMBREPRODUCTO, admProductosDetalles.CIDVALORCARACTERISTICA1, admProductosDetalles.CIDVALORCARACTERISTICA2,
    admProductosDetalles.CIDVALORCARACTERISTICA3, admCaracteristicasValores_1.CVALORCARACTERISTICA, admCaracteristicasValores_1.CNEMOCARACTERISTICA,
    admCaracteristicasValores_2.CVALORCARACTERISTICA, admCaracteristicasValores_2.CNEMOCARACTERISTICA, admCaracteristicasValores_3.CVALORCARACTERISTICA,
    admCaracteristicasValores_3.CNEMOCARACTERISTICA, admProductosDetalles.CIDPRODUCTOPADRE");
    }
}

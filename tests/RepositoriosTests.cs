/*
 * Checks the SQL repositories against seeded company databases. Each repository comes in two
 * forms: a plain form returning entities with the database's column names, and a generic form
 * mapped onto Resumen. Servicio points the commercial connection at the named database, adPRUEBAS
 * by default, before resolving from a new scope. Passing null skips the switch for the company
 * list and the AdminPAQ users. adDOBLE and adVACIA hold duplicate and absent rows to drive the
 * failure paths.
 */
using Conector;
using EltaTor.ConectorCONTPAQi.Sdk.Abstractions.Enums;
using EltaTor.ConectorCONTPAQi.Sql.Contexts;
using EltaTor.ConectorCONTPAQi.Sql.Repositories;
using Microsoft.Extensions.DependencyInjection;

namespace EltaTor.Tests;

/// <summary>
/// The repositories and the users context, wired as the example wires them.
/// </summary>
[Collection("Servidor")]
public class RepositoriosTests(Servidor servidor)
{
    private T Servicio<T>(string baseDatos = "adPRUEBAS")
    {
        var servicios = servidor.Servicios();
        // The switch runs before the scope is created, so the scoped repository is built after the
        // connection has changed.
        if (baseDatos != null) servicios.GetRequiredService<DatabaseConnectionService>().CambiarConexionComercialEmpresa(baseDatos);
        return servicios.CreateScope().ServiceProvider.GetRequiredService<T>();
    }

    [Fact]
    public void Empresas_por_nombre_y_todas_sin_ids_cero_en_ambas_formas()
    {
        Assert.Equal(@"C:\Empresas\adPRUEBAS", Servicio<EmpresaSqlRepository>(null).BuscarPorNombre("Pruebas SA").CRUTADATOS);
        Assert.Equal(1, Servicio<EmpresaSqlRepository<Resumen>>(null).BuscarPorNombre("Pruebas SA").Id);
        Assert.Equal([1, 2], Servicio<EmpresaSqlRepository>(null).TraerTodo().Select(e => e.CIDEMPRESA));
        // Only the Resumen list is sorted before comparing, while the plain list must already
        // arrive as 1, 2.
        Assert.Equal([1, 2], Servicio<EmpresaSqlRepository<Resumen>>(null).TraerTodo().Select(e => e.Id).Order());
    }

    [Fact]
    public void Monedas_por_id_nombre_y_todas()
    {
        Assert.Equal("Dolar", Servicio<MonedaSqlRepository>().BuscarPorId(2).CNOMBREMONEDA);
        // Lowercase "peso" still finds currency 1.
        Assert.Equal(1, Servicio<MonedaSqlRepository<Resumen>>().BuscarPorNombre("peso").Id);
        Assert.Equal(2, Servicio<MonedaSqlRepository>().TraerTodo().Count);
    }

    [Fact]
    public void Moneda_por_nombre_repetido_lanza()
    {
        // adDOBLE has two currencies named Peso, so the single-result lookup throws.
        Assert.Throws<InvalidOperationException>(() => Servicio<MonedaSqlRepository>("adDOBLE").BuscarPorNombre("Peso"));
    }

    [Fact]
    public void Movimientos_por_id_y_por_documento()
    {
        Assert.Equal(2, Servicio<MovimientoSqlRepository>().BuscarPorId(14).CIDDOCUMENTO);
        Assert.Equal([13, 14], Servicio<MovimientoSqlRepository<Resumen>>().TraerPorDocumentoId(2).Select(m => m.Id));
        Assert.Equal(14, Servicio<MovimientoSqlRepository>().TraerTodo().Count);
    }

    [Fact]
    public void Parametros_de_la_empresa()
    {
        Assert.Equal(7, Servicio<ParametrosSqlRepository>().Buscar().CIDEMPRESA);
        Assert.Equal("Pruebas SA", Servicio<ParametrosSqlRepository<Resumen>>().Buscar().Nombre);
    }

    [Theory]
    [InlineData("adVACIA")]
    [InlineData("adDOBLE")]
    public void Parametros_sin_fila_o_con_dos_lanza(string baseDatos)
    {
        // Buscar needs exactly one parameters row: zero rows (adVACIA) or two (adDOBLE) both
        // throw.
        Assert.Throws<InvalidOperationException>(() => Servicio<ParametrosSqlRepository>(baseDatos).Buscar());
    }

    [Fact]
    public void Productos_por_codigo_id_tipo_estatus_y_todos()
    {
        var productos = Servicio<ProductoSqlRepository>();
        var tipados = Servicio<ProductoSqlRepository<Resumen>>();
        Assert.Equal(3, productos.BuscarPorCodigo("PZA-03").CIDPRODUCTO);
        Assert.Equal("PZA-04", tipados.BuscarPorCodigo("PZA-04").Codigo);
        Assert.Equal("Pieza cinco", productos.BuscarPorId(5).CNOMBREPRODUCTO);
        Assert.Null(tipados.BuscarPorId(99));
        Assert.Equal([10], productos.TraerPorTipo(TipoProducto.Servicio).Select(p => p.CIDPRODUCTO));
        Assert.Equal([11], tipados.TraerPorTipo(TipoProducto.Paquete).Select(p => p.Id));
        // The status filter drops product 9, leaving 10 of the 11 products.
        Assert.DoesNotContain(9, productos.TraerPorEstatus().Select(p => p.CIDPRODUCTO));
        Assert.Equal(10, tipados.TraerPorEstatus().Count);
        Assert.Equal(11, tipados.TraerTodo().Count);
    }

    [Fact]
    public void Productos_por_coincidencia_nueve_por_pagina()
    {
        var productos = Servicio<ProductoSqlRepository>();
        // Page 0 holds ids 1 to 9 and page 1 the tenth match, so a page holds nine rows.
        Assert.Equal(Enumerable.Range(1, 9), productos.BuscarPorCoincidencia("pieza", 0).Select(p => p.CIDPRODUCTO));
        Assert.Equal([10], productos.BuscarPorCoincidencia("pieza", 1).Select(p => p.CIDPRODUCTO));
    }

    [Fact]
    public void Capas_juntan_lotes_con_existencia_y_series_disponibles()
    {
        var capas = Servicio<ProductoCapasSqlRepository>().BuscarPorIdProductoYIdAlmacen(1, 1);
        // Lots with stock and available series come back in one list. Concatenating the lot and
        // series numbers gives one label per row, since each row fills only one of them.
        Assert.Equal(["LOTE-A:5.5", "SERIE-1:1"], capas.Select(c => (c.CNUMEROLOTE + c.CNUMEROSERIE) + ":" + c.CEXISTENCIA).Order());
        var tipadas = Servicio<ProductoCapasSqlRepository<Resumen>>().BuscarPorIdProductoYIdAlmacen(1, 1);
        Assert.Equal([1, 5.5], tipadas.Select(c => c.Cantidad).Order());
    }

    [Fact]
    public void Caracteristicas_paginadas_y_sin_paginar_sin_documentos_cancelados()
    {
        var repositorio = Servicio<ProductoCaracteristicasSqlRepository>();
        var todas = repositorio.BuscarValoresCaracteristicasPorIdProductoYIdAlmacenSinPaginacion(2, 1);
        Assert.Equal(10, todas.Count);
        // Ten values in all, with characteristic 201 at 3. Paged, nine fall on page 0 and the
        // tenth, code CH, on page 1.
        Assert.Equal(3, todas.Single(c => c.CIDCaracteristica == 201).existencia);
        Assert.Equal(9, repositorio.BuscarValoresCaracteristicasPorIdProductoYIdAlmacen(2, 1, 0).Count);
        Assert.Single(repositorio.BuscarValoresCaracteristicasPorIdProductoYIdAlmacen(2, 1, 1));
        var tipado = Servicio<ProductoCaracteristicasSqlRepository<Resumen>>();
        Assert.Equal(10, tipado.BuscarValoresCaracteristicasPorIdProductoYIdAlmacenSinPaginacion(2, 1).Count);
        Assert.Equal(9, tipado.BuscarValoresCaracteristicasPorIdProductoYIdAlmacen(2, 1, 0).Count);
        Assert.Equal("CH", tipado.BuscarValoresCaracteristicasPorIdProductoYIdAlmacen(2, 1, 1).Single().Codigo);
    }

    [Fact]
    public void Series_del_producto()
    {
        Assert.Equal(["SERIE-1", "SERIE-2"], Servicio<ProductoNumeroSeriesSqlRepository>().BuscarSeriesPorIdProducto(1).Select(s => s.CNUMEROSERIE));
        Assert.Empty(Servicio<ProductoNumeroSeriesSqlRepository<Resumen>>().BuscarSeriesPorIdProducto(2));
    }

    [Fact]
    public void Usuarios_de_AdminPAQ()
    {
        // With null there is no company switch: the AdminPAQ context is resolved directly and the
        // user keys must come back in this order.
        Assert.Equal(["ADMIN", "CAJA"], Servicio<ContpaqiComercialAdminPAQDbContext>(null).CAC10000.Select(u => u.CLAVE).ToList());
    }
}

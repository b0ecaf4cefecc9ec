// Stand-in for the school's outside library Calcular_Ciclo_Periodo, which no registry serves:
// only the members that FormAutorizaciones calls, written from its callers.
using System;

namespace Calcular_Ciclo_Periodo
{
    public class CicloEscolar
    {
        public string Ciclo = "";
        public string Periodo = "";
    }

    public class Calcular
    {
        // The cycle is computed from the date alone; the connection is not needed for it.
        public Calcular(string cadena_conexion)
        {
        }

        /// <summary>
        /// School cycle of the given date, key "YYYY-YYYY": for the type "S", August to December is
        /// "Y-(Y+1)" with period "S1", and January to July is "(Y-1)-Y" with period "S2".
        /// </summary>
        public void CalcularCicloEscolar(ref CicloEscolar ciclo_escolar, ref string clave_ciclo_escolar, string tipo, DateTime fecha, bool incluir_verano)
        {
            int anio_inicial = fecha.Month >= 8 ? fecha.Year : fecha.Year - 1;

            ciclo_escolar.Ciclo = anio_inicial.ToString() + "-" + (anio_inicial + 1).ToString();
            ciclo_escolar.Periodo = fecha.Month >= 8 ? "S1" : "S2";
            clave_ciclo_escolar = ciclo_escolar.Ciclo;
        }
    }
}

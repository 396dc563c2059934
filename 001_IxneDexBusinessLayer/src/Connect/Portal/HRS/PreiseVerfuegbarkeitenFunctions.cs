/*
 * Declares part of a partial class holding only an empty public parameterless constructor.
 */
using System.Web;
using Newtonsoft.Json;

namespace IxneDex.BusinessLayer.Connect.Portal.HRS
{
    public partial class PreiseVerfuegbarkeitenFunctions
    {

        public PreiseVerfuegbarkeitenFunctions()
        {

        }
    }
}

using IxneDex.BusinessLayer.WebReferences.TolkServices;
using IxneDex.Database.DA_Dictionary;
using IxneDex.Database.DA_Project;
using IxneDex.Database.DA_System;
using IxneDex.Database.Models;
using IxneDex.Database.Models.Dictionary;
using IxneDex.Database.Models.Project;
using IxneDex.Database.Models.System;
using IxneDex.Translation.IBE.BE_TransObjectIBE;
using IxneDex.Translation.IBE.FA_WordList;
using IxneDex.Translation.Portal.BE_TranslationPortalObjects;
using IxneDex.Translation.Portal.FA_AnalyzeAndTranslate;
using IxneDex.Translation.Portal.FA_CreateWordListFunctions;
using IxneDex.Translation.Portal.FA_CreateWordLists;
using IxneDex.Translation.Portal.FA_FormAnalysis;
using IxneDex.Translation.Portal.FA_FormAnalysis.BE_FormAnalysisObg;
using IxneDex.Translation.Portal.FA_OppWeb_Client;
using IxneDex.Translation.Portal.FA_Optimize;
using IxneDex.Translation.Portal.FA_PreAnalysisStars;
using IxneDex.Translation.Portal.FA_ReturnIBEGetWordLists;
using IxneDex.Translation.Portal.FA_Translation2BackupDB;
using IxneDex.Translation.Portal.FA_WriteWordLists;
using Newtonsoft.Json;
using System;
using System.Data.SqlClient;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Transactions;
using System.Web;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer
{
    #region Basisklasse Funktionen

    public partial class Functions
    {
        #region sBes_ ....Vorwort/Nachwort

        /// <summary>
        /// normales Vorwort und Nachwortding auch für Splitted-Table
        /// </summary>
        public string Get_SqlBeschreibung(dynamic dynamic_Temp)
        {
            try
            {
                string sReturn_Text = "";

                sReturn_Text += "'" + Check_Eingaben(dynamic_Temp.sBesDe) + "', ";
                sReturn_Text += "'" + Check_Eingaben(dynamic_Temp.sBesEn) + "', ";
                sReturn_Text += "'" + Check_Eingaben(dynamic_Temp.sBesFr) + "', ";
                sReturn_Text += "'" + Check_Eingaben(dynamic_Temp.sBesIt) + "', ";
                sReturn_Text += "'" + Check_Eingaben(dynamic_Temp.sBesNl) + "', ";
                sReturn_Text += "'" + Check_Eingaben(dynamic_Temp.sBesPl) + "', ";
                sReturn_Text += "'" + Check_Eingaben(dynamic_Temp.sBesEs) + "', ";
                sReturn_Text += "'" + Check_Eingaben(dynamic_Temp.sBesDk) + "'";

                return sReturn_Text;
            }
            catch (Exception ex)
            {
                this.Write_ProtokollFehler("", "IxneDex.BusinessLayer",
                 "Functions.cs", MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return "";
            }
        }
        #endregion
    }
    #endregion
}

/*
 * Checks whether an edition name belongs to the fixed list for a given series code. Three static
 * arrays hold the allowed names for the series "HH", "CGM" and "ERP", and GetEditionnamebool picks
 * one array by series code and tests membership.
 */
using System;
using System.Linq;

namespace WELRENIX
{
    public class Belrator_EditionName
    {
        private static string[] HH = new string[] { "HHERPH5_13_1", "HHERPH5_13_2", "HHERPH5_13_3", "HHERPH5_15_0", "HHERPH5_16_1", "HHPJ_13_1", "HHPJ_13_2", "HHPJ_13_3" };
        private static string[] CGM = new string[] { "CMBV_19_0", "CMBV_21_0", "CMBV_21_5", "CMBV_22_0", "CMBV_22_5", "CMBV_22_8", "CMPJ_19_0", "CMPJ_21_0", "CMPJ_21_5", "CMPJ_22_0", "CMPJ_22_5", "CMPJ_22_8", "GMBV_19_0", "GMBV_21_0", "GMBV_21_5", "GMBV_22_0", "GMBV_22_5", "GMBV_22_8" };
        private static string[] ERP = new string[] { "ERPV3IITop_99_0", "ERPV3IITop_99_1", "ERPV3IITop_99_2", "ERPV3IITop_99_3", "ERPV3IITop_99_4", "ERPV3IITop_99_5", "ERPV1_2_0", "ERPV1_2_1", "ERPV1_2_2", "ERPV1_2_3", "ERPV1_2_4", "ERPV1_2_5", "ERPA8Top_99_0", "ERPA8Top_99_1", "ERPA8Top_99_2", "ERPA8Top_99_3", "ERPA8Top_99_4", "ERPA8Top_99_5" };
       
        /// <summary>
        /// Matching is exact and case-sensitive in both arguments. For example, ("CGM",
        /// "CMPJ_22_5") gives true, while ("cgm", "CMPJ_22_5") gives false.
        /// </summary>
        public static bool GetEditionnamebool(string Ser, string Editionname)
        {
            bool b = false;
            switch (Ser)
            {
                case "HH":
                    if (HH.Contains(Editionname))
                    {
                        b = true;
                    }
                    break;

                case "CGM":
                    if (CGM.Contains(Editionname))
                    {
                        b = true;
                    }
                    break;
                case "ERP":
                    if (ERP.Contains(Editionname))
                    {
                        b = true;
                    }
                    break;

                // An unknown or null series code leaves b at false, so the method never throws
                // here.
                default:
                    break;
            }

            return b;
        }
    }
}

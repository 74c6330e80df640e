namespace Dial.Dialux.LuminaireData.LuminaireDataTools
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    public static class LampInfo
    {
        /// <summary>
        /// The distinct lamp ids of the search table's rows that are standard equipment.
        /// </summary>
        public static List<int> GetStandardEquipmentLampsFromSearchTable(DataTable searchTable)
        {
            return searchTable.Rows.Cast<DataRow>()
                              .Where(row => Convert.ToBoolean(row["StandardEquipment"]))
                              .Select(row => Convert.ToInt32(row["LampID"]))
                              .Distinct()
                              .ToList();
        }
    }
}

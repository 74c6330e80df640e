namespace EcrionReporter
{
    /// <summary>
    /// What EcrionStructureConverter renders: the style sheet, the PDF to write and the rules
    /// of the sheet.
    /// </summary>
    public class EcrionSettings
    {
        public string StyleSheet { get; set; }

        public string OutputFile { get; set; }

        public PolarLdcSettings PolarLdcSettings { get; set; }

        public string IgnoreLampRule { get; set; }

        public string IgnoreLampRuleLogic { get; set; }

        public string IgnoreLampGroupName { get; set; }

        public string ExcludeLampGroupName { get; set; }

        public string LampIgnoreDataRuleGroups { get; set; }

        public string LampIgnoreDataRuleExcludeGroups { get; set; }
    }
}

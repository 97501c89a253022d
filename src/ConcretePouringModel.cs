/*
 * Concrete pouring as shown in a list. Its display strings are derived from its fields on every
 * read: the project label, the location text, the joined precisions and picture paths built from
 * supplier ids.
 */
using System.Collections.Generic;

namespace Pelberia.Mobile
{
    public class ConcretePouringModel
    {
        public bool BuildingMode { get; set; }
        public string BuildingName { get; set; }
        /// <summary>
        /// Joins number and name with a hyphen, e.g. number 1042 and name Tower give "1042-Tower".
        /// </summary>
        public string CompleteProjectInfos => ProjectNumber + "-" + ProjectName;
        public string ConcreteEquipmentPrecisionName { get; set; }

        public string ConcretePouringEquipmentSupplierName { get; set; }

        /// <summary>
        /// The path embeds EquipmentSupplier; a null value adds nothing between the folder and the
        /// extension.
        /// </summary>
        public string ConcretePouringEquipmentSupplierPicture => "https://storage.example/concrete-pouring-equipment-supplier/" + EquipmentSupplier + ".jpg";

        public int ConcreteSupplierId { get; set; }
        public string ConcreteSupplierPicture => "https://storage.example/concrete-supplier/" + ConcreteSupplierId + ".jpg";
        public int DateKey { get; set; }
        public List<ConcretePouringDetailModel> Details { get; set; }
        public int? EquipmentSupplier { get; set; }
        public string EquipmentType { get; set; }
        public int? FlagmanQty { get; set; }
        public bool HasConcretePouringEquipmentSupplierPicture { get; set; }
        public bool HasConcreteSupplierPicture { get; set; }
        /// <summary>
        /// Details must be non-null before this property is read.
        /// </summary>
        public bool HasDetails => Details.Count > 0;
        public int Id { get; set; }
        public string LevelName { get; set; }
        public int? OperatorQty { get; set; }
        public ConcretePouringOrientationEnum PouringOrientationId { get; set; }
        public int PouringState { get; set; }
        public string PouringStateName { get; set; }
        public string PouringTime { get; set; }
        public string PouringTypeName { get; set; }
        public List<string> Precisions { get; set; }
        /// <summary>
        /// Joins the items with "; ", e.g. ["pump", "night"] gives "pump; night"; a null or empty
        /// list yields an empty string.
        /// </summary>
        public string PrecisionsFormatted => Precisions?.Count > 0 ? string.Join("; ", Precisions) : "";
        public string ProjectName { get; set; }
        public string ProjectNumber { get; set; }
        public string SectionName { get; set; }

        /// <summary>
        /// Starts from BuildingName in building mode and from SectorName otherwise, then appends
        /// each non-empty level and section after " - ". With SectorName "North", LevelName "P2"
        /// and an empty SectionName, the result is "North - P2".
        /// </summary>
        public string SectorInfo
        {
            get
            {
                var sectorInfo = BuildingMode ? BuildingName : SectorName;
                if (!string.IsNullOrEmpty(LevelName))
                {
                    sectorInfo += " - " + LevelName;
                }
                if (!string.IsNullOrEmpty(SectionName))
                {
                    sectorInfo += " - " + SectionName;
                }
                return sectorInfo;
            }
        }

        public string SectorName { get; set; }
        public string SquareFoot { get; set; }
        public string SupplierName { get; set; }
        public string Volume { get; set; }
    }
}

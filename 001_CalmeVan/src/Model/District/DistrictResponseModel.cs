/*
 * Response envelope whose Data is a list of DistrictDatum, alongside the success flag, remark and
 * error message.
 */
using System.Collections.Generic;

namespace CalmeVan.Model.District
{
    public class DistrictResponseModel
    {
        public bool IsSuccess { get; set; }
        public List<DistrictDatum> Data { get; set; }
        public string Remark { get; set; }
        public string ErrorMessage { get; set; }
    }
}

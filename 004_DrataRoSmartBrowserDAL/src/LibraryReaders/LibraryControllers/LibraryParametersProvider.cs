/*
 * Gathers the parameter definitions used across a family library into one set. It merges every
 * family's own parameters with those of each family's first type, then adds two calculated entries
 * for family name and type name. Finally the set is rebuilt from the entries ordered by Source and
 * then by ParameterName with AlphanumComparatorFast.
 */
using DrataRo.BimCore.Enums;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.Models.Services.FilterByProviders;
using DrataRo.Utilities;
using DrataRo.Utilities.Comparers;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DrataRo.SmartBrowser.DAL.LibraryReaders.LibraryControllers
{
    public class LibraryParametersProvider : ILibraryParametersProvider
    {
        #region Public Methods

        public async Task<HashSet<ParameterData>> CollectLibraryParameters(Families lib)
        {
            // A null library passes a null list on, which the overload below turns into an empty
            // set.
            return await CollectLibraryParameters(lib?.Family);
        }

        public async Task<HashSet<ParameterData>> CollectLibraryParameters(List<oFamily> families)
        {
            var parameterDatas = new HashSet<ParameterData>();

            // Any exception, including a null list, ends collection and returns the set as built
            // so far, unsorted and possibly without the calculated entries.
            try
            {
                foreach (var family in families)
                {
                    foreach (var item in family.FamilyParameters)
                    {
                        // Duplicates collapse according to ParameterData's own equality.
                        parameterDatas.Add(item);
                    }

                    // Only the first type is read, so parameters that exist only on later types
                    // are not collected.
                    if (family.Types.IsNullOrEmptyIList() == false)
                    {
                        foreach (var item in family.Types.FirstOrDefault().Parameters)
                        {
                            parameterDatas.Add(item);
                        }
                    }
                }

                parameterDatas.Add(AdditionalCalculatedParameterDataUtils.ConstructCalculatedFamilyNameParameterData());
                parameterDatas.Add(AdditionalCalculatedParameterDataUtils.ConstructCalculatedTypeNameParameterData());

                parameterDatas = new HashSet<ParameterData>(
                    parameterDatas
                    .OrderBy(x => x.Source)
                    .ThenBy(x => x.ParameterName, new AlphanumComparatorFast<string>()));
            }
            catch (System.Exception)
            {
            }

            return parameterDatas;
        }

        #endregion Public Methods
    }
}

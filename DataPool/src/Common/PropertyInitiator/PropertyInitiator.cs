/*
 * Provides one generic helper that replaces a missing (null) settings object with a newly built
 * default instance.
 */
using System.Xml.Serialization;

//*****************************************************************************************
// [フォルダ]
// Common/PropertyInitiator
//
// [ファイルの概略]
// プロパティを初期化するクラス 
//*****************************************************************************************

namespace DataPool.Common.PropertyInitiator
{
    public class PropertyInitiator
    {
        public static T Initialize<T>(T propeties) where T : new()
        {
            // For a reference type, a null argument becomes new T(); for example,
            // Initialize<List<int>>(null) returns an empty list. A non-null argument comes back as
            // the same instance.
            if (propeties == null)
            {
                return (default(T) == null) ? new T() : default(T);
            }
            return propeties;
        }
    }
}

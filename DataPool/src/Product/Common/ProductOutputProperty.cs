/*
 * Defines the output record for a product, which holds its property id, and a collection type for
 * it. The collection's copy clones every entry. Its merge replaces the whole content with the
 * source's entries instead of combining the two.
 */
using DataPool.Common;

//*****************************************************************************************
// [フォルダ]
// Product/Common
//
// [ファイルの概略]
// 製品が使うパラメータから、
// 一括管理する「ProductOutputProperties」クラスから除いたものを
// 製品が使う個々のパラメータを一括で集約するクラス「ProductOutputProperty」として定義する
//*****************************************************************************************

namespace DataPool.Product.Common
{
    //-------------------------------------
    // 製品用プロパティ
    //-------------------------------------
    public class ProductOutputProperty : IRWorksProperty
    {
        public int PropertyId { set; get; }

        // constructor
        public ProductOutputProperty()
        {
            PropertyId = -1;
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            // Clone copies the id, the record's only value, into a new record.
            var op = new ProductOutputProperty();
            op.PropertyId = this.PropertyId;
            return op;
        }
    }

    public class ProductOutputProperties : TorvaTroProperties<ProductOutputProperty>
    {
        /// <summary>
        /// Clones each entry into a new ProductOutputProperties and leaves this collection
        /// untouched.
        /// </summary>
        public override TorvaTroProperties<ProductOutputProperty> CopyProperties()
        {
            ProductOutputProperties properties = new ProductOutputProperties();

            foreach (ProductOutputProperty property in this)
            {
                properties.Add(property.Clone() as ProductOutputProperty);
            }
            return properties;
        }

        /// <summary>
        /// Clear runs first, so the result equals the source. For example, merging a two-entry
        /// source into a five-entry collection leaves exactly those two entries, and they are the
        /// source's own objects, not clones.
        /// </summary>
        public override void MergeProperties(TorvaTroProperties<ProductOutputProperty> source)
        {
            Clear();
            source.ForEach((x) => Add(x));
        }
    }
}

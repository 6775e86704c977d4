#region NAMESPACE

using System;
using System.Xml.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;

using GalvaVan.ViewModel;
using GalvaVan.Utilities;
using GalvaVan.GraphicTool;

#endregion

namespace GalvaVan.Collections
{
    /// <summary>
    /// Holds layers, groups and graphics as flat XML elements; ownership is expressed through id
    /// lists of int children, not through nesting.
    /// </summary>
    public class DesignObservableCollection : ObservableCollection<XElement>
    {
        #region CONSTRUCTOR

        public DesignObservableCollection()
            : base()
        {

        }

        public DesignObservableCollection(IEnumerable<XElement> collection)
            : base(collection)
        {

        }




        public void SimpleAdd(XElement element)
        {
            base.Add(element);
        }

        public void SimpleRemove(XElement element)
        {
            base.Remove(element);
        }


        /// <summary>
        /// Same as Add but skips reordering and the change notification, leaving the caller to call
        /// RegexCollection later.
        /// </summary>
        public void AddWithoutRegex(XElement element)
        {
            base.Add(element);

            XElement group = GroupTool.CreateXElement(element.XParserInt("PropertyId"));
            base.Add(group);

            // The new group is registered in the FlexibleLayer currently selected in the object
            // manager.
            var flexible = this.Where(s => s.Name.LocalName == "FlexibleLayer" && s.XParserInt("PropertyId") == MasterDesignDataModel.GetInstance().ObjectManagerViewModel.CurrentNodeId()).Elements("Groups");

            if (flexible == null || flexible.Count() == 0)
            {
                base.Remove(group);
                base.Remove(element);
                throw new NotImplementedException("layer not found");
            }

            flexible.First().Add(new XElement("int", group.XParserInt("PropertyId")));
        }
        
        /// <summary>
        /// 요소가 추가되면 그룹을 설정하여, 
        /// ObserableCollection<XElement> 인 Collection에 ObserableCollection<XElement> 인 Graphics리스트에 추가시킨다. 
        /// </summary>
        /// <param name="element">
        /// 그룹화할 요소</param>
        public void Add(XElement element)
        {
            base.Add(element);

            XElement group = GroupTool.CreateXElement(element.XParserInt("PropertyId"));
            base.Add(group);


            var flexible = this.Where(s => s.Name.LocalName == "FlexibleLayer" && s.XParserInt("PropertyId") == MasterDesignDataModel.GetInstance().ObjectManagerViewModel.CurrentNodeId()).Elements("Groups");

            if (flexible == null || flexible.Count() == 0)
            {
                base.Remove(group);
                base.Remove(element);
                throw new NotImplementedException("layer not found");
            }

            flexible.First().Add(new XElement("int", group.XParserInt("PropertyId")));

            // Reordering may drop the new graphic if its group is not reachable from a FixedLayer
            // through a FlexibleLayer.
            RegexCollection();

            MasterDesignDataModel.GetInstance().SendPropertyChanged("ShapesDocument");
        }
        
        /// <summary>
        /// element가 그래픽인경우에는 element를 포함하고 있는 그룹을 찾아서 그룹에 element를 삭제하며, 
        /// 그룹 내에 element가 하나도 없다면 , 그룹을 삭제하여 ㄱ유효하지 않은 참조를 삭제한다.
        /// ObserableCollection<XElemeet> 형식인 collection에서 삭제시킨다. 
        /// </summary>
        /// <param name="element">collection에서 삭제될 요소</param>
        public void Remove(XElement element)
        {
            // The graphic's id is removed from its group; a group left empty is returned, then
            // unlinked from its layer and removed.
            XElement target = DeleteList(XElementUtility.GetAttribute(element, "PropertyId"), "Group", "Graphics");

            if (target != null)
            {
                DeleteList(XElementUtility.GetAttribute(target, "PropertyId"), "FlexibleLayer", "Groups");
                
                base.Remove(target);
            }

            base.Remove(element);

            RegexCollection();

            MasterDesignDataModel.GetInstance().SendPropertyChanged("ShapesDocument");
        }

        /// <summary>
        /// Removes every element whose attribute target equals value, cascading through groups as
        /// Remove does.
        /// </summary>
        public void RemoveAt( string target , string value )
        {
            // Copied to a list first, because removing items while enumerating the collection
            // itself would throw.
            List<XElement> list = new List<XElement>(this.Where(s => XElementUtility.GetAttribute(s, target) == value));

            if (list == null || list.Count() == 0)
            {
                return;
            }

            foreach( var item in list )
            {
                XElement target_member = DeleteList( XElementUtility.GetAttribute( item , "PropertyId" ), "Group", "Graphics");
                
                if( target_member != null )
                {
                    DeleteList(XElementUtility.GetAttribute(target_member, "PropertyId"), "FlexibleLayer", "Groups");
                    base.Remove(target_member);
                }

                base.Remove(item);
            }

            RegexCollection();

            MasterDesignDataModel.GetInstance().SendPropertyChanged("ShapesDocument");
        }   

        /// <summary>
        /// collection에 대해서 유효하지 않은 참조를 삭제하고, 다시 선언하여 
        /// Collcton에 대한 데이터를 참조만으로 변환합니다.
        /// graphic은 배열산서상 FixedLayer가 참조할 것이며, graphic의 값을 가져와서 모든 FlexiableLayer가 참조할것이다.
        /// 배열의 구성은 모든 graphic은 FlexiableLayer가 참조하고 Group이 참조된 FlecableLayer는 FixedLayer가 참조한다.
        /// 모든 그래픽은 Group이 참조된다.
        /// </summary>
        public void RegexCollection()
        {
            // Rebuilds the order: layers and groups first, grouped by element name in first-seen
            // order, then reachable graphics in reference order.
            List<XElement> displayNodes = new List<XElement>();

            var nodes = from x in this
                        where x.Name.LocalName == "FixedLayer"
                           || x.Name.LocalName == "FlexibleLayer"
                           || x.Name.LocalName == "Group"
                        group x by x.Name.LocalName;


            foreach( var node in nodes )
            {
                foreach( var i in node)
                {
                    displayNodes.Add(i);
                }
            }

            foreach (var item in RegexGraphic())
            {
                // Graphics no group references are dropped here, and duplicate references keep
                // only the first match.
                var query = this.Where(s => s.Name.LocalName != "FixedLayer" && s.Name.LocalName != "FlexibleLayer" && s.Name.LocalName != "Group" && s.XParserInt("PropertyId") == item);
                
                if (query == null || query.Count() == 0)
                {
                    continue;
                }

                displayNodes.Add(query.First());
            }

            // Clear raises a Reset notification, then each base.Add raises its own, so bound views
            // see every re-add.
            this.Clear();

            foreach (var item in displayNodes)
            {
                base.Add(item);
            }
        }

        //유효하지 않은 참조와 유효한 참조를 구별하는 함수.
        //graphic Node를 기준으로 참조하고 있는 모든 ref 컬렉션 배열을 구한다.
        private List<int> RegexGraphic()
        {
            List<int> refList = new List<int>();

            //FixedLayer 자기자신이 참조되어 있는 FlexibleLayer;
            foreach (var fixedLayer in this.Where(x => x.Name.LocalName == "FixedLayer"))
            {
                // First throws if a referenced layer or group id has no matching element, and
                // int.Parse throws on a non-numeric entry.
                foreach( int flexible in XElementUtility.GetElements<int>(fixedLayer, x => int.Parse(x.Value), "FlexibleLayers", "int"))
                {

                    //FlexibleLayer 자기자신이 참조하고 있는 Group;
                    foreach( int group in XElementUtility.GetElements<int>(this.Where(x => x.Name.LocalName == "FlexibleLayer" && x.XParserInt("PropertyId") == flexible).First(), x => int.Parse(x.Value), "Groups", "int"))
                    {
                        //Group 자기자신이 참조되어 있는 Graphic;
                        refList.AddRange(XElementUtility.GetElements<int>(this.Where(x => x.Name.LocalName == "Group" && x.XParserInt("PropertyId") == group).First(), x => int.Parse(x.Value), "Graphics", "int"));
                    }
                }
            }

            return refList;
        } 


        /// <summary>
        /// FixedLayer FlexibleLayer및 Group에 대한 remove함수.
        /// </summary>
        /// <param name="graphicId">graphicId</param>
        /// <param name="localName">crrent node's local name</param>
        /// <param name="listName">current node's ref list name</param>
        public XElement DeleteList( string graphicId , string localName , string listName )
        {
            // The lookup's null case is not handled, so an id owned by no element of the given
            // kind throws when its list is read.
            XElement target = XElementUtility.GetOrgnaizer(localName, listName, graphicId);

            //참조키를 삭제한다.
            target
                .Elements(listName)
                .Elements("int")
                .Where( y => y.Value == graphicId)
                .Remove();

            // Only a container whose list became empty is returned, as a signal for the caller to
            // remove it.
            if( target.Elements(listName).Elements("int").Count() == 0 )
            {
                return target;
            }

            return null;
        }

        /// <summary>
        /// collection에서 id값을 가진 그래픽의 인덱스를 구하는 함수
        /// </summary>
        /// <param name="id">graphic이 갖고있는 id</param>
        /// <returns>
        /// 찾으면 해당 인덱스를 반환 , 없다면 0을 반환</returns>
        public int Index(string id)
        {
            int index = 0;

            foreach (var item in this)
            {
                if (XElementUtility.GetAttribute(item, "PropertyId") == id)
                {
                    return index;
                }
                index++;
            }

            // A missing id also returns 0, the same as a match at the first position.
            return 0;
        } 

        #endregion
    }

}

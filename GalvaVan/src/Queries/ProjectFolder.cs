/*
 * Picks a name for a project or folder that does not clash with the other names in the same parent
 * folder. Each public method finds, in the shared DataPool, the folder whose list holds the given
 * id and gathers the names of that folder's projects or subfolders. It then passes them to
 * WrapperRegex, which keeps the requested name or builds a numbered variant of it. An id with no
 * parent, or a parent whose children do not resolve, yields an empty string.
 */
using System.Collections.Generic;
using DataPool;
using DataPool.Common;
using DataPool.Project;
using System.Linq;
using GalvaVan.Utilities;
using System.Windows;
using GalvaVan.Common;

namespace GalvaVan.Queries
{

    /// <summary>
    ///案件フォルダ操作クラス
    /// </summary>
    public class ProjectFolder
    {
        
        /// <summary>
        /// 案件名重複回避
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="target">検索文字</param>
        /// <param name="orignal">オリジナル文字</param>
        /// <returns></returns>
        public static string ProofreadProjectName(int id, string target, string orignal)
        {

            //識別できない文字列の場合終了する。
            var parent =  DataPool.DataPool.Instance.ProjectFolderProperties.  Where(projects => projects.Projects.Contains(id));
            // Only the first folder that holds the id is used below; if none holds it, the caller
            // gets an empty string.
            if (parent.Count() == 0)
            { 
                return "";
            }

            //重複して取得可能性があるのでここで判定をつける
            var source = DataPool.DataPool.Instance.ProjectFolderProperties.FindProperty(parent.First().PropertyId).Projects.SelectMany(y => DataPool.DataPool.Instance.ProjectProperties.Where(x => x.PropertyId == y));
            // SelectMany drops child ids that have no matching project property, so this is empty
            // only when none of them resolve.
            if (source.Count() == 0)
            {
                return "";
            }
            // The list includes the name of the project whose id was passed, because it is itself
            // a child of the parent.
            List<string> list = new List<string>();
            foreach (ProjectProperty projectFolder in source)
            {
                list.Add(projectFolder.Name);
            }

            // The copy prefix comes from the ProjectQuery string table; First throws if the table
            // has no CopyName entry.
            string copy = new StringTableHolder("ProjectQuery").Where(x => x.Key == "CopyName").First().Value;
            // The pattern matches text that directly follows the copy prefix: a space, a bracketed
            // number, a space and a word, such as " (2) Plan" in copy + " (2) Plan".
            return WrapperRegex(list,  target, orignal, copy, @"(?<=" + copy + @")\s\(\d+\)\s\w+\b");

        }

        /// <summary>
        /// 案件フォルダ名重複回避
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="target">検索文字</param>
        /// <param name="orignal">オリジナル文字</param>
        /// <returns></returns>
        public static string ProofreadFolderName(int id, string target, string orignal)
        {

            //識別できない文字列の場合終了する。
          var parent =  DataPool.DataPool.Instance.ProjectFolderProperties.  Where(projects => projects.Folders.Contains(id));
            // This is the same lookup as for projects but goes through each folder's Folders list,
            // so the names gathered are the parent's subfolders.
            if (parent.Count() == 0)
            {
                return "";
            }

            //重複して取得可能性があるのでここで判定をつける
           var source = DataPool.DataPool.Instance.ProjectFolderProperties.FindProperty(parent.First().PropertyId).Folders.SelectMany(y => DataPool.DataPool.Instance.ProjectFolderProperties.Where(x => x.PropertyId == y));
              if (source.Count() == 0)
              {
                  return "";
              }
              List<string> list = new List<string>();
              foreach (ProjectFolderProperty projectFolder in source)
              {
                  list.Add(projectFolder.Name);
              }

            string copy = new StringTableHolder("ProjectQuery").Where(x => x.Key == "CopyName").First().Value;
              return WrapperRegex(list, target, orignal, copy, @"(?<=" + copy + @")\s\(\d+\)\s\w+\b");
        }

        /// <summary>
        /// 新規作成の名称を返す
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="orignal">オリジナル文字</param>
        /// <returns></returns>
        public static string ProofreadNewFolderName(int id, string orignal)
        {

            //識別できない文字列の場合終了する。
            var parent = DataPool.DataPool.Instance.ProjectFolderProperties.Where(projects => projects.Folders.Contains(id));
            if (parent.Count() == 0)
            {
                return "";
            }

            //重複して取得可能性があるのでここで判定をつける
            var source = DataPool.DataPool.Instance.ProjectFolderProperties.FindProperty(parent.First().PropertyId).Folders.SelectMany(y => DataPool.DataPool.Instance.ProjectFolderProperties.Where(x => x.PropertyId == y));
            if (source.Count() == 0)
            {
                return "";
            }
            List<string> list = new List<string>();
            foreach (ProjectFolderProperty projectFolder in source)
            {
                list.Add(projectFolder.Name);
            }

            // Here the requested name serves as the prefix and the suffix is empty. For "New" the
            // candidates are "New", then "New (1) " with a trailing space, then "New (n) ", and
            // the pattern has no trailing word.
            return WrapperRegex(list , orignal,"",orignal, @"(?<=" + orignal + @")\s\(\d+\)\s");
        }

        /// <summary>
        /// 正規化したテキストを取得する
        /// </summary>
        /// <param name="list"></param>
        /// <param name="target"></param>
        /// <param name="orignal"></param>
        /// <param name="copy"></param>
        /// <param name="regexstr"></param>
        /// <returns></returns>
        private static string WrapperRegex(List<string> list ,  string target, string orignal,string copy,string regexstr)
        {

            // The requested name is returned unchanged unless RegexUtility.IsMatch reports it
            // against the sibling names.
            if (RegexUtility.IsMatch(target, list) == false)
            {
                return target;
            }
            else
            {
                // This is the first fallback: for example, prefix "X" and original "Plan" give "X
                // (1) Plan".
                string val = copy + " (1) " + orignal;
                
                if (RegexUtility.IsMatch(val, list) == false)
                {

                    return val;
                }
                else
                {
                  
                 
                        // When the "(1)" form is also taken, the number comes from
                        // RegexUtility.MaxIncrement, run over the sibling names with the caller's
                        // pattern.
                        val = copy + " (" + (RegexUtility.MaxIncrement(regexstr, list)).ToString() + ") " + orignal;
                    

                    return val;
                }
            }
        }


    }

}

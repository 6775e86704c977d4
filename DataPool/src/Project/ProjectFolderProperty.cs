/*
 * Describes a project folder: a name, a RefixDate timestamp, the integer IDs of contained projects
 * and child folders, and the ID of a parent folder. Clone copies the ID lists element by element,
 * so the copy's lists are separate. ProjectFolderProperties clones every element when copying, and
 * when merging it replaces its contents with the source's own instances.
 */
using System;
using System.Collections.Generic;
using DataPool.Common;

namespace DataPool.Project
{
    public class ProjectFolderProperty : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public string Name { get; set; }

        public DateTime RefixDate { get; set; }

        public List<int> Projects { get; set; }

        public List<int> Folders { get; set; }

        public int ParentFolder { get; set; }

        public ProjectFolderProperty()
        {
            this.PropertyId = -1;
            this.Name = "";
            // new DateTime() is DateTime.MinValue.
            this.RefixDate = new DateTime();
            this.Projects = new List<int>();
            this.Folders = new List<int>();
            // ParentFolder starts at -1, the same value a new PropertyId gets.
            this.ParentFolder = -1;
        }

        public IRWorksProperty Clone()
        {
            ProjectFolderProperty newProperty = new ProjectFolderProperty();
            newProperty.PropertyId = this.PropertyId;
            newProperty.Name = this.Name;
            newProperty.RefixDate = this.RefixDate;
            // Copying IDs into the new instance's own lists means adding or removing IDs on the
            // copy doesn't affect this folder.
            foreach (int projectId in this.Projects)
            {
                newProperty.Projects.Add(projectId);
            }
            foreach (int folderId in this.Folders)
            {
                newProperty.Folders.Add(folderId);
            }
            newProperty.ParentFolder = this.ParentFolder;
            return newProperty;
        }
    }

    public class ProjectFolderProperties : TorvaTroProperties<ProjectFolderProperty>
    {
        /// <summary>
        /// Every element is cloned, so the result can be edited freely.
        /// </summary>
        public override TorvaTroProperties<ProjectFolderProperty> CopyProperties()
        {
            ProjectFolderProperties properties = new ProjectFolderProperties();
            foreach (ProjectFolderProperty property in this)
            {
                properties.Add(property.Clone() as ProjectFolderProperty);
            }
            return properties;
        }

        /// <summary>
        /// Clears this collection, then adds the source's objects themselves, so both collections
        /// end up sharing the same folder instances.
        /// </summary>
        public override void MergeProperties(TorvaTroProperties<ProjectFolderProperty> source)
        {
            this.Clear();
            source.ForEach(x => this.Add(x));
        }
    }
}

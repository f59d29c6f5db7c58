/*
 * Tree node for a delimited section: it links to its parent and children and keeps a list of
 * positions, which the constructor seeds with one starting position.
 */
using System.Collections.Generic;

namespace ZalreLia.PostProcess
{
    class Section
    {
        public Section parentSection;
        public List<SectionPosition> sectionPositions;
        public List<Section> children;
        /// <summary>
        /// The last-added position; this assumes the list is never emptied.
        /// </summary>
        public SectionPosition currentSectionPosition {
            get { return sectionPositions[sectionPositions.Count - 1]; }
        }

        public Section(SectionPosition startingCurrentSectionPosition)
        {
            sectionPositions = new List<SectionPosition>();
            children = new List<Section>();
            sectionPositions.Add(startingCurrentSectionPosition);
        }
        public void AddChild(Section newChild)
        {
            this.children.Add(newChild);
        }
    }
}

/*
 * Purpose: This file is here to parse sections of Objects like PBXProj files produced by Unity. This is so plugins can have more sensible
 * editor scripts for modifying the build profile pre-build. It is kinda complicated and not so nice to use currently, but works.
 */


using System;
using System.Collections.Generic;
using UnityEngine;

// This namespace encapsulates some classes to help parsing pbxproj files
namespace ZalreLia.PostProcess
{
    /// <summary>
    /// Builds a tree of Sections from delimiter pairs in fileLines and reports the line ranges of
    /// sections whose own text contains a string. Example: with the lines "a = {", "  b = { x; };"
    /// and "}", the root gets spans (0,4)-(1,6) and (1,11)-(2,0), and the child gets (1,6)-(1,11).
    /// A search for "x" returns only the child's range [1, 1].
    /// </summary>
    class SectionParser
    {
        // This is the reference to .pbxproj file lines, to validate if a string exists behind a section for some reason.
        private List<string> fileLines;

        // Root Section starts with {
        private Section rootSection;

        // this is the character that encapsulates sections in the file
        private char startSectionDelimiterCharacter;

        // this is the character that ends an encapsulator for a section
        private char endSectionDelimiterCharacter;

        public SectionParser(List<string> newFileLines, char newStartSectionDelimiterCharacter, char newEndSectionDelimiterCharacter)
        {
            this.fileLines = newFileLines;
            this.startSectionDelimiterCharacter = newStartSectionDelimiterCharacter;
            this.endSectionDelimiterCharacter = newEndSectionDelimiterCharacter; 
        }

        /// <summary>
        /// The parsed tree is not cleared here. Call ParseFileLines again before searching, or
        /// searches walk the old tree while reading the new lines.
        /// </summary>
        public void ReconfigureParserSettings(List<string> newFileLines, char newStartSectionDelimiterCharacter, char newEndSectionDelimiterCharacter)
        {
            this.fileLines = newFileLines;
            this.startSectionDelimiterCharacter = newStartSectionDelimiterCharacter;
            this.endSectionDelimiterCharacter = newEndSectionDelimiterCharacter;
        }

        /// <summary>
        /// Rebuilds the tree from scratch. A start delimiter closes the current span of its parent,
        /// and a child's end delimiter opens a new span in the parent. So each section's spans
        /// cover only its own text between its children.
        /// </summary>
        public void ParseFileLines()
        {
            // start parsing for a section
            rootSection = null;
            // Only dereferenced after a start delimiter has been seen, which is also when
            // rootSection is set.
            Section currentSection = null;
            for (int i = 0; i < fileLines.Count; i++)
            {
                var currentLine = fileLines[i];

                //iterate through characters on that line
                for (int j = 0; j < currentLine.Length; j++)
                {
                    var currentChar = currentLine[j];

                    // Check if it is the start of a section
                    if (currentChar.Equals(this.startSectionDelimiterCharacter))
                    {
                        // we are at the start of a section in the pbxproject file
                        // check if we have discovered any sections yet, if not start a brand new root one
                        if (rootSection == null)
                        {
                            // if no root section, create new
                            rootSection = new Section(new SectionPosition(i, j));
                            // Once the root exists, every later start delimiter becomes a
                            // descendant of the current section, even one found after the root has
                            // closed.
                            currentSection = rootSection;
                        }
                        else
                        {
                            // if is a child section
                            currentSection.currentSectionPosition.endLine = i;
                            currentSection.currentSectionPosition.endCharIndex = j;

                            var newChildSection = new Section(new SectionPosition(i, j));

                            // assign parent section to this new instance
                            newChildSection.parentSection = currentSection;

                            // assign the reference to this brand new section to its parent section
                            currentSection.AddChild(newChildSection);

                            // make new section the current section being explored
                            currentSection = newChildSection;
                        }
                    }

                    // Check if it is the end of a section
                    if (currentChar.Equals(this.endSectionDelimiterCharacter))
                    {
                        // we are at the end of a section
                        // check if root section has been started yet. If it hasn't then this is a bug, notify the developer.
                        if (rootSection == null)
                        {
                            // The character is otherwise ignored and parsing continues.
                            Debug.Log("CLOSING SECTION DELIMITER LOCATED WITHOUT ANY OPEN SECTION DELIMITER LOCATED. THIS IS AN ERROR, THE PASSED IN FILE IS IMPROPERLY FORMATTED.");
                        }
                        else
                        {
                            // found the end of the section, tell this section about the necessary info
                            currentSection.currentSectionPosition.endLine = i;
                            currentSection.currentSectionPosition.endCharIndex = j;

                            // parent section has more to parse
                            if (currentSection.parentSection != null)
                            {
                                // The root has no parent, so it stays current after closing. A
                                // later end delimiter only moves its end.
                                currentSection = currentSection.parentSection;
                                // The parent's next span starts on the child's closing character,
                                // so that character is searched as parent text.
                                currentSection.sectionPositions.Add(new SectionPosition(i, j));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ParseFileLines must have found at least one start delimiter first. With no root, this
        /// dereferences null and throws NullReferenceException.
        /// </summary>
        public List<int[]> GetAllSectionStartAndEndLinesContainingString(string stringBeingSearchedFor)
        {
            return SearchSectionForString(this.rootSection, stringBeingSearchedFor);
        }
        /// <summary>
        /// Depth-first, parent before children. A section is reported only for matches in its own
        /// spans, so a match inside a child does not report the parent. Parent and child ranges can
        /// overlap.
        /// </summary>
        public List<int[]> SearchSectionForString(Section sectionBeingSearched, string stringBeingSearchedFor)
        {
            // stores the values matching each [i][0] is start line, [i][1] is end line of the section that contains the string for each iteration of i
            List<int[]> sectionStartAndEndLines = new List<int[]>();

            // is null if the section does not contain the string being searched for
            // find out if this section contains it
            var currentStartAndEndLines = DoesSectionContainString(sectionBeingSearched, stringBeingSearchedFor);
            if (currentStartAndEndLines != null)
            {
                sectionStartAndEndLines.Add(currentStartAndEndLines);
            }

            foreach (Section subSection in sectionBeingSearched.children)
            {
                // gets all section sub instance ranges
                var subSectionStartAndEndLines = SearchSectionForString(subSection, stringBeingSearchedFor);
                sectionStartAndEndLines.AddRange(subSectionStartAndEndLines);
            }
            return sectionStartAndEndLines;
        }

        /// <summary>
        /// Determines the result of if the section line (includes multi-line sections) contain a specific string (such as a reference to a file name)
        /// 
        /// </summary>
        /// <param name="sectionBeingSearched"></param>
        /// <returns></returns>
        public int[] DoesSectionContainString(Section sectionBeingSearched, string stringBeingSearchedFor)
        {
            // -1 means not yet set, since line numbers are never negative.
            int startLineCount = -1;
            int endingLineCount = -1;
            bool containsFileName = false;

            // The reported range is the lowest start and highest end over all spans, so it also
            // covers lines that belong to children.
            foreach (SectionPosition sectionPosition in sectionBeingSearched.sectionPositions)
            {
                // records the very starting line number for all section positions
                if (startLineCount == -1 || sectionPosition.startLine < startLineCount)
                {
                    startLineCount = sectionPosition.startLine;
                }

                if (startLineCount == -1 || sectionPosition.endLine > endingLineCount)
                {
                    endingLineCount = sectionPosition.endLine;
                }

                // iterate through all the line positions of the current section
                for (int i = sectionPosition.startLine; i <= sectionPosition.endLine; i++)
                {
                    string currentLine = fileLines[i];

                    // case differentiating code for substring calling of currentLine. This is to yield postively substring results dur to wrong substring parameters
                    if (i == sectionPosition.startLine && i == sectionPosition.endLine)
                    {
                        // The start index is inclusive and the end index exclusive, so the opening
                        // delimiter is searched and the closing one is not. For the span
                        // (1,6)-(1,11) this reads 5 characters, "{ x; ".
                        int substringLength = sectionPosition.endCharIndex - sectionPosition.startCharIndex;

                        if (currentLine.Substring(sectionPosition.startCharIndex, substringLength).Contains(stringBeingSearchedFor))
                        {
                            containsFileName = true;
                        }
                    }
                    else if (i == sectionPosition.startLine)
                    {
                        int substringLength = currentLine.Length - sectionPosition.startCharIndex;
                        if (currentLine.Substring(sectionPosition.startCharIndex, substringLength).Contains(stringBeingSearchedFor))
                        {
                            containsFileName = true;
                        }
                    }
                    else if (i == sectionPosition.endLine)
                    {
                        // Only the text before endCharIndex; the delimiter there is excluded.
                        if (currentLine.Substring(0, sectionPosition.endCharIndex).Contains(stringBeingSearchedFor))
                        {
                            containsFileName = true;
                        }
                    }
                    else
                    {
                        // in between start and end line of the section position, check if it contains string and doesn't until EOL
                        if (currentLine.Contains(stringBeingSearchedFor))
                        {
                            containsFileName = true;
                        }
                    }
                }
            }

            if (containsFileName)
            {
                // Line numbers only; character indexes are not returned.
                return new int[2] { startLineCount, endingLineCount };
            }

            return null;
        }
    }
}

namespace ZalreLia.PostProcess
{
    /// <summary>
    /// A span from (startLine, startCharIndex) to (endLine, endCharIndex). An end of -1 means its
    /// closing delimiter has not been reached.
    /// </summary>
    class SectionPosition
    {
        public int startLine = -1, endLine = -1;
        // these are used for single line sections. (Example: while reading PBXProj files unity adds a UserHeaderSearchPaths: {} node to some nodes)
        // Example: this will be parsed and defined as a section with a starting index on startCharIndex it ends on the endCharIndex.
        // UserHeaderSearchPaths: { baguette = frogalog; }
        public int startCharIndex= -1, endCharIndex= -1;

        /// <summary>
        /// Only the start is known when a span opens; the parser sets the end later.
        /// </summary>
        public SectionPosition(int newStartLine, int newStartCharIndex)
        {
            this.startLine = newStartLine;
            this.startCharIndex = newStartCharIndex;
        }
        public override string ToString()
        {
            return "Start Line: "+this.startLine + " StartCharIndex: "+this.startCharIndex +"\nEnd Line: " + this.endLine + " EndCharIndex: " + this.endCharIndex;
        }
    }
}

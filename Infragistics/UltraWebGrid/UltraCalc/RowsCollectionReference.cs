using System;
using Nav = Infragistics.WebUI.CalcEngine;

namespace Infragistics.WebUI.UltraWebGrid.UltraCalc
{
	// RowsCollectionReference
	// 
	// This class is a wrapper that represents the collection of rows in a specific context 
	// (i.e. inside a particular row, or top-level). This is the object that can have a named
	// reference to it.
	//
	internal class RowsCollectionReference : UltraWebGridRefBase
	{
        private RowsCollection rows = null;
        private int parserInstanceVersion = 0;

        // This is an internal counter that is used to throttle the swapping back in of
        // references which had their reference strings swapped out in the ResyncProcess.
        internal int resyncEventCounter = 0;

        /// <summary>
        /// rows.Band must be set here, since its layout is read.
        /// </summary>
        internal RowsCollectionReference(RowsCollection rows) : base(rows.Band.Layout, rows)
        {
            this.rows = rows;
        }
        
        // The UltraGrid band that this collection represents. There may be instances
        // where a bands Rows collection is empty, and the band shows nothing. In this case
        // the band will not be valid, we need to allow the user to set formula but not save
        // the value at this point. So for this instance there is a special check for 
        // a null rows band before adding to the calc engine dependency map.
        internal UltraGridBand Band
		{
			get { return this.rows.Band; }
        }

        internal override UltraGridBand BandContext
        {
            get { return this.rows.Band; }
        }

		public override Nav.RefBase BaseParent
		{
			get 
			{
                // A top-level collection hangs from the grid's reference, and a nested one from
                // its parent row.
                UltraGridRow parentRow = this.rows.Owner as UltraGridRow;

                if (null == parentRow)
                    return this.Band.Layout.CalcReference;
				else
					return parentRow.CalcReference;
			}
		}

		public override string ElementName
		{
			get { return this.Band.CalcReferenceName; }
        }

        private string GroupByColumnReferenceName
        {
            get
            {
                GroupByRow groupByRow = this.rows.Owner as GroupByRow;

                // Null unless the collection lies directly under a group-by row.
                if (null == groupByRow)
                    return null;

                return groupByRow.Column.FormulaHolder.NormalizedCalcReferenceName;
            }
        }

        public override bool IsDisposedReference
        {
            get 
            {
                // The reference counts as disposed once any link from the rows up to the grid is
                // missing.
                return (null == this.rows || null == this.rows.Band || null == this.rows.Band.Layout || null == this.rows.Band.Layout.Grid); 
            }
        }

        internal override int ParserInstanceVersion
        {
            get
            {
                // Sums this counter and the counters of every ancestor collection up to the root:
                // own 1, parent 2, root 0 gives 3. The counters only increase, so bumping any
                // ancestor changes the value seen by every descendant.
                int counter = this.parserInstanceVersion;

                // Since we walk up the tree here, we need to touch a complete
                // rootoriginated path or the effort is wasted.

                RowsCollection rows = this.Rows; 

                UltraGridRow parentRow = rows.Owner as UltraGridRow;

                while (null != parentRow)
                {
                    rows = parentRow.ParentCollection;

                    // This reads the ancestor's private field, so its CalcReference must be a
                    // RowsCollectionReference.
                    counter = counter + rows.CalcReference.parserInstanceVersion;

                    // On to the next level, please.

                    parentRow = rows.Owner as UltraGridRow;
                }

                return counter;

            }
        }

        internal RowsCollection Rows 
        { get { return this.rows; } }

        internal void BumpParserInstanceVersion()
        {
            this.parserInstanceVersion++;
        }

        public override bool Equals(object obj)
        {
			// An unanchored wrapper decides equality, so the comparison gives the same answer in
			// either order.
			if(obj is Nav.RefUnAnchored)
				return obj.Equals(this);

            RowsCollectionReference parsedCol = obj as RowsCollectionReference;
            if (parsedCol != null)
            {
                // Equal only for the same collection object, which keeps Equals in line with
                // GetHashCode.
                return this.rows == parsedCol.rows;
            }
            return false;
        }

        public override Nav.IUltraCalcReference FindAll(string name)
        {
            return FindItem(name);
        }

        public override Nav.IUltraCalcReference FindItem(string name)
        {
            UltraGridBand findBand = null;

            // Band names are searched before column keys, so a band whose name equals a column key
            // hides that column. The first matching band wins.
            BandsCollection bands = (this.Band.PrimaryCollection as BandsCollection);

            if (bands != null )
            {
                for (int i = 0, count = bands.Count; i < count; i++)
                {
                    UltraGridBand band = bands[i];
                    if (band != null && band.NormalizedCalcReferenceName == name)
                    {
                        findBand = band;
                        break;
                    }
                }
            }

            if (findBand != null)
            {
                return RefUtils.GetNestedBandReference(this.Rows, findBand);
            }
            else
            {
                UltraGridColumn column = RefUtils.GetColumn(this.Band, name, false);
                if (null != column)
                    return RefUtils.GetNestedColumnReference(this.Rows, column);

                // Uh oh, no column. Maybe its a missing column?
                return RefUtils.CreateMissingColumnReference(this.Band, name);
            }
        }

        public override Nav.IUltraCalcReference FindItem(string name, string index)
        {
            // The name comparison ignores case. The index is the group value text, and when no
            // group matches the result is null.
            if (this.Rows.Owner is GroupByRow && 
                (0 == string.Compare(GroupByColumnReferenceName, name, true)))
            {
                return RefUtils.GetRowReference((UltraGridRow)RefUtils.FindGroupByRow(this.Rows, index));
            }

            return FindItem(name);
        }

        public override Nav.IUltraCalcReference FindItem(string name, int index, bool isRelative)
        {
            if (this.Rows.Owner is GroupByRow &&
                (0 == string.Compare(GroupByColumnReferenceName, name, true)))
            {
                // Relative indexes are refused at a group-by level. An absolute one out of range
                // gives an error reference.
                if (isRelative)
                    return new Nav.UltraCalcReferenceError((null != name) ? name : "(null)", SR.GetString("LE_Calc_RelativeIndexInvalid"));
                else
                    return RefUtils.GetRowReference(this.Rows, index, name);
            }

            return FindItem(name);
        }

        public override Nav.IUltraCalcReference FindSummaryItem(string name)
        {
            UltraGridColumn column = this.Band.Columns.FromKey(name);

            if (column != null && column.HasFooter)
            {
                return RefUtils.GetFooterValueReference(this.Rows, column.Footer);
            }

            return null;
        }

        public override int GetHashCode()
        {
            return this.rows.GetHashCode();
        }

        private Nav.IUltraCalcReference ResolveReferenceHelperHelper(Nav.RefTuple referenceTuple, UltraWebGridRefBase reference, Nav.ResolveReferenceType resolveReferenceType, RowsCollection rows, UltraGridRow rowContext)
        {
            // The tuple counts as marked if it is itself marked or if any parsed tuple is.
            bool hasMarkedTuples = referenceTuple.Marked;
            
            // Search for marked tuples if we havent already encountered any.
            if (!hasMarkedTuples)
            {
                foreach (Nav.RefTuple parsedTuple in reference.ParsedReference)
                {
                    // The assignment inside the condition stops the loop at the first marked
                    // tuple.
                    if (hasMarkedTuples |= parsedTuple.Marked)
                        break;
                }
            }
            
            // Switch context from nested parsers to referrers if the referrer
            // context is not in a marked nested tuple

            if (hasMarkedTuples && 
                !referenceTuple.Marked  && 
                Nav.ResolveReferenceType.AbsoluteReference == resolveReferenceType)
            {
                return reference;
            }

            // If a tuple is already resolved use that instead of the passed in
            // rows collection and referenced row.
            Nav.IUltraCalcReference implicitContextReference = null;

            // Try to resolve against the provided collection and row
            if (reference is ColumnReference)
            {
                UltraGridColumn column = ((ColumnReference)reference).Column;

                // This flag indicates scope switching.
                Nav.RefTuple.RefScope refScope = (Nav.ResolveReferenceType.AbsoluteReference == resolveReferenceType && hasMarkedTuples) ? Nav.RefTuple.RefScope.ForcedUltraGridBandContext : referenceTuple.Scope;
                
                switch (refScope)
                {
                    case Nav.RefTuple.RefScope.ImplicitContext: // normal displayed entity

                        // A cell is returned only when the row context lies in the column's band.
                        // Otherwise the whole column is returned.
                        if (null != rowContext && rowContext.Band == column.Band)
                            implicitContextReference = RefUtils.GetCellReference(rowContext, column);
                        else
                            implicitContextReference = RefUtils.GetNestedColumnReference(rows, column, referenceTuple);

                        break;

                    case Nav.RefTuple.RefScope.ForcedUltraGridBandContext:

                        implicitContextReference = RefUtils.GetNestedColumnReference(rows, column);

                        break;

                    case Nav.RefTuple.RefScope.RelativeRowIndex:

                        // Without a row context in the column's band, this yields the column
                        // reference. It is not a row, so it is returned as is.
                        Nav.IUltraCalcReference parentRow = (null != rowContext && rowContext.Band == column.Band) ? RefUtils.GetRowRelativeReference(rowContext, referenceTuple.ScopeIndex, null) : RefUtils.GetNestedColumnReference(rows, column, referenceTuple);

                        if (parentRow is RowReferenceBase)
                            implicitContextReference = RefUtils.GetCellReference(((RowReferenceBase)parentRow).Row, column);
                        else
                            return parentRow;

                        break;

                    case Nav.RefTuple.RefScope.StandardRowIndex:

                        // An out-of-range index gives an error reference, which is passed back
                        // unchanged.
                        Nav.IUltraCalcReference headerRowMatch = RefUtils.GetRowReference(rows, referenceTuple.ScopeIndex, (string)null);

                        if (headerRowMatch is RowReferenceBase)
                            implicitContextReference = RefUtils.GetCellReference(((RowReferenceBase)headerRowMatch).Row, column);
                        else
                            return headerRowMatch;

                        break;

                    case Nav.RefTuple.RefScope.StringIndex:

                        // A string index is matched against the rows' DataKeys.
                        Nav.IUltraCalcReference stringKeyMatch = RefUtils.FindRowReference(rows, (null != rowContext) ? rowContext.Band : rows.Band, referenceTuple.ScopeID, null);

                        if (stringKeyMatch is RowReferenceBase)
                            implicitContextReference = RefUtils.GetCellReference(((RowReferenceBase)stringKeyMatch).Row, column);
                        else
                            return stringKeyMatch;

                        break;
                }
            }
            else if (reference is FooterReference)
            {
                FooterReference footerReference = (FooterReference)reference;

                if (Nav.ResolveReferenceType.AbsoluteReference == resolveReferenceType)
                {
                    // Climbs past ordinary parent rows and stops at a group-by level or the top.
                    // rows[0] needs a non-empty collection; an empty one throws, and the caller's
                    // catch turns that into an error reference.
                    while(rows.Owner is UltraGridRow && !(rows.Owner is GroupByRow))
                        rows = rows[0].ParentRow.ParentCollection;

                    implicitContextReference = RefUtils.GetNestedFooterReference(rows, footerReference);
                }
                else
                {
                    if (rows.Band == footerReference.Footer.Band)
                        implicitContextReference = RefUtils.GetFooterValueReference(rows, footerReference.Footer);
                    else
                        implicitContextReference = RefUtils.GetNestedFooterReference(rows, footerReference);
                }
            }

            // Null for any other reference type, so ResolveReference falls back to the base.
            return implicitContextReference;
        }
        
        // This does the work of actually resolving the reference into a RowReference or cell reference
        // or an UltraCalcReferenceError. Normally the point of a resolve reference method is to find a 
        // element when processing a two tuple reference like Row.Cell. This method will return another
        // reference where at item one was resolved.
        internal Nav.IUltraCalcReference ResolveReferenceHelper(Nav.IUltraCalcReference inReference, Nav.ResolveReferenceType referenceType, UltraGridRow rowContext)
        {
            // Added another level to the reference hierarchy - RefUnAnchored
            //
            Nav.RefUnAnchored unanchored = inReference as Nav.RefUnAnchored;

            // References with a size of 2, where one item is a number, 
            // are treated like ranges, so if the reference has two items
            // and the second item is a number, treate it like a range reference.
            UltraWebGridRefBase reference = null != unanchored
                ? unanchored.WrappedReference as UltraWebGridRefBase
                : inReference as UltraWebGridRefBase;
            // Range references are resolved before any parsing.
            if (reference is RangeReference)
            {
                RangeReference rangeRef = (RangeReference)reference;
                return rangeRef.GetResolvedRangeReference(this.rows, rowContext);
            }

            // The getter is read only so it runs before RelativeReference or LastTuple is used.
            if (null != unanchored) _ = unanchored.ParsedReference;
            else if (null != reference) _ = reference.ParsedReference;

            Nav.RefParser parsedRef = null != unanchored 
                ? unanchored.RelativeReference
                : null != reference ? reference.ParsedReference : null;

            // don't allow rowIndex now, that breaks the column value reference assumptions
            bool allowRowIndex = (null == rowContext) ? true : false;

		    Nav.RefTuple relativeLastRef = (null != parsedRef) ? parsedRef.LastTuple : null;
            if ( relativeLastRef != null )
            {
                try
                {
                    // Because Absolute tuples are now supported by the parser we may have to ajuste the
                    // Rows Collection that we initiate the reference parsing in.

                    if (reference is ColumnReference || reference is FooterReference)
                    {
                        UltraGridBand referenceBand = reference is ColumnReference ? ((ColumnReference)reference).Column.Band : ((FooterReference)reference).Footer.Band;

                        if (referenceBand != this.Band)
                        {
                            //The referenceBand must be somewhere in the parentRow.ParentCollection.Band Hierarchy. 
                            //Use that  CalcReference to resolve the reference.

                            int curentBandIndex = this.Band.Index;

                            int referenceBandIndex = referenceBand.Index;

                            // A higher band index here means the reference's band is taken as an
                            // ancestor, so the walk goes up to the first parent row in that band.
                            // If none is found, parentRow is null, and the resulting exception
                            // becomes an error reference.
                            if (curentBandIndex > referenceBandIndex)
                            {
                                // Because the parsing starts in the child the rows collection is incorrect.
                                // Backup in tree until referenceBand is found.
                                UltraGridRow parentRow = this.rows.Owner as UltraGridRow;

                                for (; null != parentRow; parentRow = parentRow.ParentRow)
                                {
                                    if (referenceBand == parentRow.Band)
                                        break;
                                }

                                Nav.IUltraCalcReference resultParent = this.ResolveReferenceHelperHelper(relativeLastRef, reference, referenceType, parentRow.ParentCollection, parentRow);

                                // Errors are rewrapped under the full parsed reference text, and
                                // the message is kept.
                                if (resultParent is Nav.UltraCalcReferenceError)
                                    return new Nav.UltraCalcReferenceError(parsedRef.ToString(), ((Nav.UltraCalcReferenceError)resultParent).Message);
                                else
                                    return resultParent;
                            }
                            else
                            {
                                RowsCollection startingRows = null;

                                // A lower-or-equal band index starts from the row context's child
                                // rows, or from these rows when there is none.
                                if (null != rowContext)
                                    startingRows = rowContext.Rows;
                                else
                                    startingRows = this.Rows;

                                Nav.IUltraCalcReference resultParent = this.ResolveReferenceHelperHelper(relativeLastRef, reference, referenceType, startingRows, (null));

                                if (resultParent is Nav.UltraCalcReferenceError)
                                    return new Nav.UltraCalcReferenceError(parsedRef.ToString(), ((Nav.UltraCalcReferenceError)resultParent).Message);
                                else
                                    return resultParent;
                            }
                        }
                        else
                        {
                            RowsCollection startingRows = this.Rows;

                            if (
                                ((reference is ColumnReference && (Nav.RefTuple.RefScope.ForcedUltraGridBandContext == relativeLastRef.Scope || (allowRowIndex && relativeLastRef.Scope == Nav.RefTuple.RefScope.ImplicitContext))) 
                                    ||
                                (reference is FooterReference)))
                            {
                                if ( parsedRef != null && parsedRef.IsRelative)
                                {
                                    bool firstRef = false;
                                    foreach (Nav.RefTuple tuple in parsedRef)
                                    {
                                        // Counts the leading tuples of the default type. Each one
                                        // after the first climbs one level, so three climb two
                                        // levels.
                                        if (tuple.Type != default(Nav.RefTuple.RefType))
                                            break;

                                        if (!firstRef)
                                        {
                                            firstRef = true;
                                            continue;
                                        }
                                        // Climbing past the top rows gives an error reference.
                                        if (startingRows[0].ParentRow == null)
                                        {
                                            return new Nav.UltraCalcReferenceError( inReference.AbsoluteName, SR.GetString( "LE_Calc_InvalidReference", inReference.AbsoluteName ) );
                                        }
                                        startingRows = startingRows[0].ParentRow.ParentCollection;
                                    }

                                    // The climb must end in this collection's band.
                                    if (startingRows.Band != this.Band)
                                        return new Nav.UltraCalcReferenceError( parsedRef.ToString(), SR.GetString( "LE_Calc_InvalidReference", parsedRef.ToString() ) );
                                }

                                else if (reference is GroupLevelFooterReference)
                                {
                                    // find the first group by header containing the group level

                                    GroupLevelFooterReference glvRef = (GroupLevelFooterReference)reference;

                                    RowsCollection searchRows = startingRows;
                                    // Climbs the group-by levels until reaching the one grouped by
                                    // the footer level's column.
                                    while ((searchRows[0].ParentRow is GroupByRow) && ((GroupByRow)searchRows.Owner).Column != glvRef.ParentReference.GroupByColumn)
                                    {
                                        searchRows = searchRows[0].ParentRow.ParentCollection;
                                    }
                                    
                                    if (searchRows[0].ParentRow != null && searchRows[0].ParentRow is GroupByRow)
                                        startingRows = searchRows;
                                    else
                                        return RefUtils.GetNestedFooterReference(startingRows, (GroupLevelFooterReference)reference);
                                }

                                else
                                {
                                    // more work to do
                                    while(startingRows.Owner is UltraGridRow && !(startingRows.Owner is GroupByRow))
                                        startingRows = startingRows[0].ParentRow.ParentCollection;
                                }
                            }

                            Nav.IUltraCalcReference result = this.ResolveReferenceHelperHelper(relativeLastRef, reference, referenceType, startingRows, rowContext);

                            if (result is Nav.UltraCalcReferenceError)
                                return new Nav.UltraCalcReferenceError(parsedRef.ToString(), ((Nav.UltraCalcReferenceError)result).Message);
                            else
                                return result;
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception while resolving becomes an invalid-reference error.
                    return new Nav.UltraCalcReferenceError( parsedRef.ToString(), SR.GetString( "LE_Calc_InvalidReference",parsedRef.ToString() ) );
                }
            }
            
            // Null means the reference was not resolved here.
            return null;
        }

        public override Nav.IUltraCalcReference ResolveReference(Nav.IUltraCalcReference reference, Nav.ResolveReferenceType referenceType)
        {
            Nav.IUltraCalcReference result = ResolveReferenceHelper(reference, referenceType, null);

            if (null != result)
                return result;

            // Only references this collection left unresolved reach the base.
            return base.ResolveReference(reference, referenceType);
        }
    }
}

// UltraWebGrid client script: row selection by click, the selection posted back in the grid's
// hidden field, the client-side events, and the lookups the pages call (igtbl_getGridById,
// igtbl_getRowById, row.getCell(i), cell.getValue()).
// The renderer writes igtbl_<name>_Grid = [name, UniqueID, SelectTypeRow, CellClickAction,
// selected back colour, selected fore colour, active row level] and igtbl_<name>_Events, then
// calls igtbl_initGrid(name). Ids: table <name>_main, rows <name>r_<level>, cells
// <name>rc_<level>_<column> (iv = the cell's value); rows selected on the server carry sel="1".

var igtbl_grids = {};

// Starts the grid: reads its arrays, marks the selected rows and handles clicks on the table.
function igtbl_initGrid(name)
{
	var p = window["igtbl_" + name + "_Grid"];
	var g = { Id: name, SelectTypeRow: p[2], SelBackColor: p[4], SelForeColor: p[5],
		Events: window["igtbl_" + name + "_Events"], Element: document.getElementById(name + "_main"), SelectedRows: {} };
	var rows = g.Element.rows;
	for (var i = 0; i < rows.length; i++)
		if (rows[i].getAttribute("sel") == "1")
			g.SelectedRows[rows[i].id] = true;
	g.Element.onclick = function (e) { igtbl_rowClick(g, e || window.event, false); };
	g.Element.ondblclick = function (e) { igtbl_rowClick(g, e || window.event, true); };
	igtbl_grids[name] = g;
}

function igtbl_getGridById(id)
{
	return igtbl_grids[id] || null;
}

// The row with the id <name>r_<level>, or the row of the cell with that id: its cells by column index.
function igtbl_getRowById(id)
{
	var tr = document.getElementById(id);
	if (tr && tr.tagName == "TD")
		tr = tr.parentNode;
	return tr ? { Id: tr.id, Element: tr, getCell: igtbl_getCell } : null;
}

function igtbl_getCell(index)
{
	// <name>r_<level> -> <name>rc_<level>_<index> (the grid's name holds no '_')
	var td = document.getElementById(this.Id.replace("_", "c_") + "_" + index);
	return td ? { Id: td.id, Element: td, getValue: igtbl_getValue } : null;
}

// The cell's value as the server wrote it; null for an empty cell.
function igtbl_getValue()
{
	var v = this.Element.getAttribute("iv");
	return v == null || v == "" ? null : v;
}

// A click selects the row when SelectTypeRow is Single (2) or Extended (3), whatever the
// CellClickAction (the grid draws no row selectors); Ctrl+click in Extended toggles the row.
// A double click raises DblClickHandler with the cell's id.
function igtbl_rowClick(g, e, dbl)
{
	var tr = e.target || e.srcElement, td = null;
	while (tr && !(tr.tagName == "TR" && tr.id.indexOf(g.Id + "r_") == 0))
	{
		td = tr;
		tr = tr.parentNode;
	}
	if (!tr)
		return;
	if (dbl)
	{
		igtbl_fireEvent(g, "DblClickHandler", td ? td.id : tr.id);
		return;
	}
	if (g.SelectTypeRow < 2)
		return;
	var toggle = e.ctrlKey && g.SelectTypeRow == 3;
	var changed = false;
	if (!toggle)
		for (var id in g.SelectedRows)
			if (id != tr.id)
				changed = igtbl_selectRow(g, id, false) || changed;
	changed = igtbl_selectRow(g, tr.id, !(toggle && g.SelectedRows[tr.id])) || changed;
	if (!changed)
		return;
	igtbl_saveSelection(g);
	igtbl_fireEvent(g, "AfterSelectChangeHandler", tr.id);
}

// Selects or deselects the row and paints it; true when that changed it.
function igtbl_selectRow(g, id, on)
{
	if (!on == !g.SelectedRows[id])
		return false;
	var tr = document.getElementById(id);
	if (on)
	{
		g.SelectedRows[id] = true;
		tr.igBack = tr.style.backgroundColor;
		tr.igFore = tr.style.color;
	}
	else
		delete g.SelectedRows[id];
	tr.style.backgroundColor = on ? g.SelBackColor : tr.igBack || "";
	tr.style.color = on ? g.SelForeColor : tr.igFore || "";
	return true;
}

// Writes the selection into the hidden field <name> as LoadPostData reads it, at once: a
// __doPostBack link submits the form without onsubmit.
function igtbl_saveSelection(g)
{
	var rows = g.Element.rows, prefix = g.Id + "r_", s = "";
	for (var i = 0; i < rows.length; i++)
		if (g.SelectedRows[rows[i].id])
			s += "<StateChange Type=\"SelectedRows\" Level=\"" + rows[i].id.substring(prefix.length) + "\" Value=\"true\"></StateChange>";
	document.getElementById(g.Id).value = encodeURIComponent("<DisplayLayout><StateChanges>" + s + "</StateChanges></DisplayLayout>");
}

// Calls the page's handler named in the grid's ClientSideEvents with the grid's name and the row or cell id.
function igtbl_fireEvent(g, name, id)
{
	var f = g.Events[name] ? window[g.Events[name]] : null;
	if (typeof f == "function")
		f(g.Id, id);
}

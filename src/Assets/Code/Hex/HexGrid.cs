/*
 * Maps cube coordinates onto a width by height array: the row comes from z and the column from x
 * shifted by half the row. The offset cell is derived from the grid size, so array cell (0, 0)
 * sits left of and below the world origin. Off-grid reads give default(T), a cell counts as empty
 * when it is null, and enumeration yields only non-null cells in array order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HexGrid<T> : IEnumerable
{
	private T[,] _cells;
	private HexCoordinate _offset;

	public HexGrid(int width, int height)
	{
		_cells = new T[width, height];
		_offset = HexCoordinate.FromCartesian(-new Vector2(width * 0.5f, 0.66f * height * 0.5f));
	}

	public bool IsOnGrid(HexCoordinate coordinate)
	{
		int row = GetRow(coordinate);
		int column = GetColumn(coordinate);
		return row >= 0 && row < _cells.GetLength(1) && column >= 0 && column < _cells.GetLength(0);
	}

	public T GetCell(HexCoordinate coordinate)
	{
		return IsOnGrid(coordinate) ? _cells[GetColumn(coordinate), GetRow(coordinate)] : default(T);
	}

	public void SetCell(HexCoordinate coordinate, T value)
	{
		// There is no bounds check here: an off-grid coordinate makes the array access throw, so
		// check IsOnGrid first.
		_cells[GetColumn(coordinate), GetRow(coordinate)] = value;
	}

	public void ClearCell(HexCoordinate coordinate)
	{
		SetCell(coordinate, default(T));
	}

	public bool IsCellEmpty(HexCoordinate coordinate)
	{
		return GetCell(coordinate) == null;
	}

	public List<T> GetNeighbours(HexCoordinate coordinate)
	{
		return GetCells(coordinate.GetNeighbours());
	}

	public List<T> GetCellsInRadius(HexCoordinate center, int radius)
	{
		return GetCells(center.GetCoordinatesInRadius(radius));
	}

	private List<T> GetCells(IEnumerable<HexCoordinate> coordinates)
	{
		List<T> cells = new List<T>();
		foreach (HexCoordinate coordinate in coordinates)
		{
			if (!IsCellEmpty(coordinate))
			{
				cells.Add(GetCell(coordinate));
			}
		}
		return cells;
	}

	public IEnumerator GetEnumerator()
	{
		foreach (T cell in _cells)
		{
			if (cell != null)
			{
				yield return cell;
			}
		}
	}

	private int GetRow(HexCoordinate coordinate)
	{
		return coordinate.Z - _offset.Z;
	}

	private int GetColumn(HexCoordinate coordinate)
	{
		int row = GetRow(coordinate);
		// Subtracting half the row, rounded down, undoes the diagonal drift of x along z so rows
		// stay rectangular. Row 3 adds 1 and row -1 gives -1, because -1 & 1 is 1.
		return coordinate.X - _offset.X + (row - (row & 1)) / 2;
	}
}

/*
 * Draws a set of hex cells as one overlay with Unity's immediate-mode GL API. Each cell is shaded
 * from an inner colour at its centre to an outer colour along the edges that face cells outside
 * the set. RenderHex works out which edges border the outside and fills two scratch colour arrays,
 * and RenderHexTriangle emits the two triangles of each of the six wedges using those colours.
 * Render opens and closes the single GL triangle batch around all cells.
 */
using System.Collections.Generic;
using UnityEngine;

public class OverlayRegion 
{
    private Material _material;
    /// <summary>
    /// The constructor stores the caller's list itself, so later changes to that list show up in
    /// the next Render.
    /// </summary>
    private List<HexCoordinate> _coordinates = new List<HexCoordinate>();

    /// <summary>
    /// Scratch buffers reused by every RenderHex call: _edgeVertexColours[k] is the colour of hex
    /// corner k, and _splitVertexColours[i] is the colour of the midpoint of edge i.
    /// </summary>
    private Color[] _edgeVertexColours = new Color[6];
    private Color[] _splitVertexColours = new Color[6];

    public OverlayRegion(List<HexCoordinate> coordinates, Material material)
    {
        _coordinates = coordinates;
        _material = material;
    }

    /// <summary>
    /// SetPass(0) applies the material before GL.Begin, and the push and pop keep any matrix change
    /// local. Every cell uses black at the centre and white at the outside border.
    /// </summary>
    public void Render()
    {
        _material.SetPass(0);
        GL.PushMatrix();
        GL.Begin(GL.TRIANGLES);

        for (int i = 0; i < _coordinates.Count; ++i)
        {
            RenderHex(_coordinates[i], Color.black, Color.white);
        }

        GL.End();
        GL.PopMatrix();
    }

    private void RenderHex(HexCoordinate coordinate, Color innerVertexColour, Color outerVertexColour)
    {
        Vector3 tilePos = (Vector3)coordinate.GetCartesian();

        // Reset both buffers to the inner colour, or the previous hex's colours would carry over.
        for (int i = 0; i < 6; ++i)
        {
            _edgeVertexColours[i] = innerVertexColour;
            _splitVertexColours[i] = innerVertexColour;
        }

        for (int i = 0; i < 6; ++i)
        {
            HexCoordinate.Direction dir = (HexCoordinate.Direction)i;
            HexCoordinate neighbour = coordinate.GetCoordinateInDirection(dir);

            bool neighbourIsOut = true;
            // Linear scan of the region for this neighbour, so each hex costs six passes over the
            // list.
            for (int j = 0; j < _coordinates.Count; ++j)
            {
                if (_coordinates[j] == neighbour)
                {
                    neighbourIsOut = false;
                    break;
                }
            }

            // An outside neighbour lights the whole edge: its midpoint and both of its corners, i
            // and i+1, with the index wrapped into 0..5. A corner shared by two outside edges is
            // simply set twice.
            if (neighbourIsOut)
            {
                // opposite side of direction
                _splitVertexColours[i] = outerVertexColour;

                // source and dest of sides between direction and opposite side
                _edgeVertexColours[i] = outerVertexColour;
                _edgeVertexColours[MathUtils.Wrap(i + 1, 0, 5)] = outerVertexColour;
            }
        }

        for (int i = 0; i < 6; ++i)
        {
            // Wedge i takes corner i as its first outer vertex and corner i+1 as its second, so
            // neighbouring wedges share corner colours and the gradient stays continuous across
            // them.
            RenderHexTriangle(tilePos, (HexCoordinate.Direction)i, innerVertexColour, _edgeVertexColours[i], _edgeVertexColours[MathUtils.Wrap(i + 1, 0, 5)], _splitVertexColours[i]);
        }
    }

    /// <summary>
    /// Emits six vertices for one wedge, forming two triangles: centre, first corner and edge
    /// midpoint, then centre, midpoint and second corner. Splitting at the midpoint lets an edge's
    /// colour differ from its corners. The corner offsets are hard-coded, and in the order East,
    /// SouthEast, SouthWest, West, NorthWest, NorthEast each direction's second corner equals the
    /// next direction's first.
    /// </summary>
    private void RenderHexTriangle(Vector3 hexPosition, HexCoordinate.Direction direction, Color innerVertexColour, Color firstOuterVertexColour, Color secondOuterVertexColour, Color splitVertexColour)
    {
        GL.Color(innerVertexColour);
        GL.Vertex(hexPosition);

        switch(direction)
        {
            case HexCoordinate.Direction.East:
                GL.Color(firstOuterVertexColour);
                GL.Vertex(hexPosition + new Vector3(0.5f, 0.1866f, 0));
                GL.Color(splitVertexColour);
                GL.Vertex(hexPosition + new Vector3(0.5f, 0, 0));
                GL.Color(innerVertexColour);
                GL.Vertex(hexPosition);
                GL.Color(splitVertexColour);
                GL.Vertex(hexPosition + new Vector3(0.5f, 0, 0));
                GL.Color(secondOuterVertexColour);
                GL.Vertex(hexPosition + new Vector3(0.5f, -0.1866f, 0));
                break;
            case HexCoordinate.Direction.SouthEast:
                GL.Color(firstOuterVertexColour);
                GL.Vertex(hexPosition + new Vector3(0.5f, -0.1866f, 0));
                GL.Color(splitVertexColour);
                GL.Vertex(hexPosition + new Vector3(0.25f, -0.2858f, 0));
                GL.Color(innerVertexColour);
                GL.Vertex(hexPosition);
                GL.Color(splitVertexColour);
                GL.Vertex(hexPosition + new Vector3(0.25f, -0.2858f, 0));
                GL.Color(secondOuterVertexColour);
                GL.Vertex(hexPosition + new Vector3(0, -0.385f, 0));
                break;
            case HexCoordinate.Direction.SouthWest:
                GL.Color(firstOuterVertexColour);
                GL.Vertex(hexPosition + new Vector3(0, -0.385f, 0));
                GL.Color(splitVertexColour);
                GL.Vertex(hexPosition + new Vector3(-0.25f, -0.2858f, 0));
                GL.Color(innerVertexColour);
                GL.Vertex(hexPosition);
                GL.Color(splitVertexColour);
                GL.Vertex(hexPosition + new Vector3(-0.25f, -0.2858f, 0));
                GL.Color(secondOuterVertexColour);
                GL.Vertex(hexPosition + new Vector3(-0.5f, -0.1866f, 0));
                break;
            case HexCoordinate.Direction.West:
                GL.Color(firstOuterVertexColour);
                GL.Vertex(hexPosition + new Vector3(-0.5f, -0.1866f, 0));
                GL.Color(splitVertexColour);
                GL.Vertex(hexPosition + new Vector3(-0.5f, 0, 0));
                GL.Color(innerVertexColour);
                GL.Vertex(hexPosition);
                GL.Color(splitVertexColour);
                GL.Vertex(hexPosition + new Vector3(-0.5f, 0, 0));
                GL.Color(secondOuterVertexColour);
                GL.Vertex(hexPosition + new Vector3(-0.5f, 0.1866f, 0));
                break;
            case HexCoordinate.Direction.NorthWest:
                GL.Color(firstOuterVertexColour);
                GL.Vertex(hexPosition + new Vector3(-0.5f, 0.1866f, 0));
                GL.Color(splitVertexColour);
                GL.Vertex(hexPosition + new Vector3(-0.25f, 0.2858f, 0));
                GL.Color(innerVertexColour);
                GL.Vertex(hexPosition);
                GL.Color(splitVertexColour);
                GL.Vertex(hexPosition + new Vector3(-0.25f, 0.2858f, 0));
                GL.Color(secondOuterVertexColour);
                GL.Vertex(hexPosition + new Vector3(0, 0.385f, 0));
                break;
            case HexCoordinate.Direction.NorthEast:
                GL.Color(firstOuterVertexColour);
                GL.Vertex(hexPosition + new Vector3(0, 0.385f, 0));
                GL.Color(splitVertexColour);
                GL.Vertex(hexPosition + new Vector3(0.25f, 0.2858f, 0));
                GL.Color(innerVertexColour);
                GL.Vertex(hexPosition);
                GL.Color(splitVertexColour);
                GL.Vertex(hexPosition + new Vector3(0.25f, 0.2858f, 0));
                GL.Color(secondOuterVertexColour);
                GL.Vertex(hexPosition + new Vector3(0.5f, 0.1866f, 0));
                break;
        }
    }
}

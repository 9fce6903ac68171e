/*
 * Builds a 3D depth grid in a HelixViewport3D. It draws lines on the floor, the back wall and the
 * side wall spaced by Scale, depth labels as textured quads collected in M3DG, optional lithology
 * layers drawn through Liths, and a movable red depth marker made of three lines. DrawGrid is the
 * entry point: it derives bounds from the SizeScene, or from the summed layer heights when MaxXYZ
 * is 0, and draws each line through DrawLine, which adds it to the viewport and to _ListLines.
 * SetOpacity, SetColor and the marker members then work on those viewport children and that list.
 * Depth runs along Y as negative values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Controls;
using HelixToolkit.Wpf;
using _3DTools;

namespace W3DControl
{
  class Grid3D
  {
    private SizeScene _sizes;
    public SizeScene SizesGrid { get { return _sizes; } }

    private Point3D _center = new Point3D(0, 0, 0);
    
    public const double _defscale = 500.0;
    public double _scale = _defscale;
    public double _diameterFactor = 1.0;
    public double GridThickness = 1.0;
    public double LitsThickness = 250;

    Model3DGroup  M3DG = new Model3DGroup();

    public Model3DGroup M3DGP { get { return M3DG; } set { M3DG = value; } }

    public Color _colorgrid;
    public Color _colortext;
    public Color _colormarkerdepth = Colors.Red;
    public List<LayLith> LayList;
    public Brush brushText;
    
    public HelixViewport3D ViewPort;

    /// <summary>
    /// Every screen-space line added by DrawLine or DrawLinef, marker lines included; SetOpacity
    /// uses it to take lines out of the viewport and add them back.
    /// </summary>
    List<ScreenSpaceLines3D> _ListLines = new List<ScreenSpaceLines3D>();
    public bool bViewLiths = false;
    public bool bViewLithsh = false;
    
    public bool bViewDepthMarker = false;

    Point _AltMarkerXY = new Point(0, 0);

    public ScreenSpaceLines3D DepthMarkerRed = null;
    public ScreenSpaceLines3D DepthMarkerRedX = null;
    public ScreenSpaceLines3D DepthMarkerRedZ = null;


    private Point3D SetY(Point3D p3d, double setY)
    {
      return new Point3D(p3d.X, setY, p3d.Z);
    }
    public void ListLinesClear()
    {
      if (_ListLines != null)
        _ListLines.Clear();
    }
    public Color ColorDepthMarker
    {
      set
      {
        _colormarkerdepth = value;
        if (DepthMarkerRed != null)
        {
          DepthMarkerRed.Color = _colormarkerdepth;
          DepthMarkerRedZ.Color = _colormarkerdepth;
          DepthMarkerRedX.Color = _colormarkerdepth;
        }
      }
    }

    /// <summary>
    /// Last value given to DepthMarkerXY; each move is measured relative to it.
    /// </summary>
    Point _altmxy = new Point(0, 0);
    /// <summary>
    /// Setting this while bViewDepthMarker is on moves the marker by the difference between the
    /// previous value and the new one, drawing the marker first if it does not exist yet.
    /// </summary>
    public Point DepthMarkerXY
    {      
      set
      {
        if (this.bViewDepthMarker)
        {
          if (DepthMarkerRed == null)
            DrawDepthMarker();

          // The offset is old minus new, added to the current position: with _altmxy (0,0), value
          // (10,5) and the line at X 100, newX is 100 + (0 - 10) = 90.
          double newX = _altmxy.X - value.X;
          newX = DepthMarkerRed.Points.First().X + newX;
          double newY = _altmxy.Y - value.Y;
          newY = DepthMarkerRed.Points.First().Y + newY;

          // X is kept within xm..xM and Y within Y..ym of the scene sizes, so dragging cannot push
          // the marker outside the scene box.
          if (newX < _sizes.xm)
            newX = _sizes.xm;
          if (newX > _sizes.xM)
            newX = _sizes.xM;

          if (newY < _sizes.Y)
            newY = _sizes.Y;
          if (newY > _sizes.ym)
            newY = _sizes.ym;

          // The red line stays parallel to Z and reaches one Scale step beyond the scene's Z range
          // at both ends.
          DepthMarkerRed.Points[0] = new Point3D(newX, newY, _sizes.zm - this.Scale);
          DepthMarkerRed.Points[1] = new Point3D(newX, newY, _sizes.zM + this.Scale);

          // The two helper lines keep their X and Z and only follow the new depth.
          DepthMarkerRedX.Points[0] = SetY(DepthMarkerRedX.Points[0], newY);
          DepthMarkerRedX.Points[1] = SetY(DepthMarkerRedX.Points[1], newY);
          DepthMarkerRedZ.Points[0] = SetY(DepthMarkerRedZ.Points[0], newY);
          DepthMarkerRedZ.Points[1] = SetY(DepthMarkerRedZ.Points[1], newY);
          
          _altmxy = value;
        }
        else
        {
          // Turning the marker off clears the points, takes the lines out of the viewport and the
          // line list, and drops the references. The next DrawDepthMarker adds new lines.
          if (this.DepthMarkerRed != null)
          {
            this.DepthMarkerRed.Points.Clear();
            ViewPort.Children.Remove(this.DepthMarkerRed); _ListLines.Remove(this.DepthMarkerRed);
            this.DepthMarkerRed = null;
          }
          if (this.DepthMarkerRedX != null)
          {
            this.DepthMarkerRedX.Points.Clear();
            ViewPort.Children.Remove(this.DepthMarkerRedX); _ListLines.Remove(this.DepthMarkerRedX);
            this.DepthMarkerRedX = null;
          }
          if (this.DepthMarkerRedZ != null)
          {
            this.DepthMarkerRedZ.Points.Clear();
            ViewPort.Children.Remove(this.DepthMarkerRedZ); _ListLines.Remove(this.DepthMarkerRedZ);
            this.DepthMarkerRedZ = null;
          }
        }
      }
    }
    /// <summary>
    /// Places the red line at the given X and Y without the relative move or clamping of
    /// DepthMarkerXY; xyz.Z is not used. Its Z ends are copied from the helper lines, which run
    /// from zmin to zmax - 1. Does nothing before DrawDepthMarker has run.
    /// </summary>
    public void SetMarkerDepthXYZ(Point3D xyz)
    {
      if (this.DepthMarkerRed == null)
        return;

      DepthMarkerRed.Points[0] = new Point3D(xyz.X, xyz.Y, DepthMarkerRedX.Points[0].Z);
      DepthMarkerRed.Points[1] = new Point3D(xyz.X, xyz.Y, DepthMarkerRedZ.Points[0].Z);

      DepthMarkerRedX.Points[0]= SetY(DepthMarkerRedX.Points[0], xyz.Y);
      DepthMarkerRedX.Points[1]= SetY(DepthMarkerRedX.Points[1], xyz.Y);
      DepthMarkerRedZ.Points[0]= SetY(DepthMarkerRedZ.Points[0], xyz.Y);
      DepthMarkerRedZ.Points[1]= SetY(DepthMarkerRedZ.Points[1], xyz.Y);
    }
    /// <summary>
    /// True when the projected point lies within 0..ActualWidth and 0..ActualHeight of the viewport
    /// control.
    /// </summary>
    public bool isinViewScreen(Point3D p3d)
    {
      double maxX = this.ViewPort.ActualWidth;
      double maxY = this.ViewPort.ActualHeight;
      Point? screen = Point3DToScreen2D(p3d, this.ViewPort.Viewport);
      if (screen.Value.X >= 0 && screen.Value.X <= maxX &&
        screen.Value.Y >= 0 && screen.Value.Y <= maxY)
        return true;
      
      return false;
    }
    public Point? Point3DToScreen2D(Point3D point3D, Viewport3D viewPort)
    {
      bool success = false;
      // The Viewport3DVisual is reached as the parent of the first child, so the viewport must
      // already hold at least one visual.
      Viewport3DVisual viewPortVisual = VisualTreeHelper.GetParent(viewPort.Children[0]) as Viewport3DVisual;
      // The 3DTools helper gives the world-to-viewport matrix; the projected Z is dropped, and
      // null is returned when no transform is available.
      var world = MathUtils.TryWorldToViewportTransform(viewPortVisual, out success);
      if (success)
      {
        Point3D res = world.Transform(point3D);
        return new Point(res.X, res.Y);
      }
      return null;            
    }
    
    public double Scale
    {
      // A zero scale falls back to 500, so the grid loops, which step by Scale, do not stall on a
      // zero step.
      get { if (_scale != 0) return _scale; else return _defscale; }
      set { _scale = value; }
    }

    public Grid3D() { }

    public Grid3D(HelixViewport3D VP, SizeScene sizes, double scale, Color colorGrid, Color colorText)
    {
      ViewPort = VP;
      _colorgrid = colorGrid;
      _colortext = colorText;
      _sizes = sizes;
      _scale = scale;
    }
    /// <summary>
    /// Each GeometryModel3D in M3DG is taken to be a label quad from CreateTextLabel3D, and its
    /// Label is recoloured. Screen-space lines in the viewport get the grid colour, except the
    /// three marker lines, which keep theirs.
    /// </summary>
    public void SetColor(Color colorgrid, Color colortext)
    {
      List<Model3D> l3d = M3DG.Children.ToList();
      foreach (var m in l3d)
      {
        if (m is GeometryModel3D)
        {
          Label l = (((((m as GeometryModel3D).Material as DiffuseMaterial).Brush as VisualBrush).Visual) as Label);
          l.Foreground = new SolidColorBrush(colortext);
          l.BorderBrush = new SolidColorBrush(colortext);
        }

        foreach (var t in this.ViewPort.Children)
        {
          if (t is ScreenSpaceLines3D && t != this.DepthMarkerRed && t != this.DepthMarkerRedX && t != this.DepthMarkerRedZ)
            ((ScreenSpaceLines3D)t).Color = colorgrid;
        }
      }
    }
    /// <summary>
    /// Sets the brush opacity of every label quad. A value of 0 also removes all tracked lines from
    /// the viewport.
    /// </summary>
    public void SetOpacity(double invisible)
    {
      List<Model3D> l3d = M3DG.Children.ToList();
      foreach (var m in l3d)
      {
        if (m is GeometryModel3D)
        {
          DiffuseMaterial l = ((m as GeometryModel3D).Material as DiffuseMaterial);
          l.Brush.Opacity = invisible;
        }
      }
      if (invisible == 0 && _ListLines != null)
      {
        foreach (var ll in _ListLines)
        {
          ViewPort.Children.Remove(ll);
        }
      }
      // The tracked lines are added back only when the value is positive and the first tracked
      // line is not already a viewport child, so repeated calls do not add them twice.
      if (_ListLines.Count > 0)
      {
        IEnumerable<Visual3D> v3 =
          from Visual3D t in this.ViewPort.Children.ToList()
          where t.GetHashCode() == _ListLines.First().GetHashCode()
          select t;

        if (invisible > 0 && v3.Count() == 0)
        {
          foreach (var t in _ListLines)
          {
            this.ViewPort.Children.Add(t);
          }
        }
      }
    }
    public void SetBColor(Color bc)
    {
      if (LayList != null)
      {
        foreach (var l in LayList)
        {
          l.SetBorderColor(bc);
        }
      }
    }

    /// <summary>
    /// Draws the three marker lines with DrawLinef, so they stay screen-space even in export mode.
    /// Bounds come from the scene sizes rounded to Scale, as in DrawGrid.
    /// </summary>
    public void DrawDepthMarker()
    {
      double scale = this.Scale;
      // The cast truncates toward zero after widening by one step: with xm -730 and scale 500,
      // (-1230 / 500) = -2.46 becomes -2, giving -1000.
      double xmin = (int)((_sizes.xm - scale) / scale) * scale;
      double xmax = (int)((_sizes.xM + scale) / scale) * scale;

      double zmin = (int)((_sizes.zm - scale) / scale) * scale;
      double zmax = (int)((_sizes.zM + scale) / scale) * scale;
      double ymax = (int)((_sizes.Y - scale) / scale) * scale;
      MinMax minmax = new MinMax();
      minmax.xmin = xmin;
      minmax.xmax = xmax;
      minmax.zmin = zmin;
      minmax.zmax = zmax;
      minmax.ymax = ymax;

      double markerThickness = 5.532;

      // The red line runs along Z at X 0 and depth 0 until DepthMarkerXY or SetMarkerDepthXYZ
      // moves it.
      DepthMarkerRed=DrawLinef(
      new Point3D(0, 0, minmax.zmin),
      new Point3D(0, 0, minmax.zmax),
      markerThickness, _colormarkerdepth);
      // The helper lines sit one unit inside the back wall plane (z = zmax) and the left wall
      // plane (x = xmin), along X and along Z.
      DepthMarkerRedX = DrawLinef(
        new Point3D(minmax.xmin, 0, minmax.zmax - 1),
        new Point3D(minmax.xmax, 0, minmax.zmax - 1),
        1, _colormarkerdepth);
      DepthMarkerRedZ = DrawLinef(
        new Point3D(minmax.xmin + 1, 0, minmax.zmin),
        new Point3D(minmax.xmin + 1, 0, minmax.zmax),
        1, _colormarkerdepth);
    }
    private double Delta(double a1, double a2)
    {
      return Math.Abs(a1 - a2);
    }

    public Point3D sizegrid=new Point3D();

    public bool lineforexport = false;
    /// <summary>
    /// Rebuilds the grid. It derives the bounds, draws the floor, back wall and left wall lines,
    /// adds depth labels on the back wall, adds the layers through Liths, and finally adds a
    /// ModelVisual3D holding M3DG to the viewport. Nothing is drawn when MaxXYZ is 0 and there are
    /// no layers.
    /// </summary>
    public void DrawGrid()
    {
      double LThick=GridThickness;
      double scale = this.Scale;
      double Mv3D = scale * 0.5;
      // Labels are Mv3D (half a step) tall and are placed levelMv3D (one full step) beyond xmax.
      double levelMv3D= (4 * Mv3D) / 2;

      double xmin = (int)((_sizes.xm - scale) / scale) * scale;
      double xmax = (int)((_sizes.xM + scale) / scale) * scale;

      double zmin = (int)((_sizes.zm - scale) / scale) * scale;
      double zmax = (int)((_sizes.zM + scale) / scale) * scale;
      double ymax = (int)((_sizes.Y - scale) / scale) * scale;

      // Without scene sizes, the layers set the box. For a total height of 1000, scale is 1000 /
      // 20 = 50, rounded down to a multiple of 5 with a minimum of 5. X and Z then span -300..300
      // and ymax is (int)(-1050 / 50) * 50 = -1050.
      if (_sizes.MaxXYZ == 0)
      {
        double scan = 0;
        if (LayList != null && LayList.Count > 0)
        {
          scan = LayList.Sum(t => t.Height);

          // The layer wall thickness handed to Liths is one twentieth of the total layer height.
          LitsThickness = scan / 20;

          // As in CreateGrid, the step is never below 5, so the loops below always advance.
          scale = scan / 2 / 10; scale = scale > 5 ? (int)(scale / 5) * 5 : 5;
          
          Mv3D = scale * 0.5;
          levelMv3D = (4 * Mv3D) / 2;
          
          xmin = (int)((-scan / 4 - scale) / scale) * scale;
          xmax = (int)((scan / 4 + scale) / scale) * scale;
          zmin = (int)((-scan / 4 - scale) / scale) * scale;
          zmax = (int)((scan / 4 + scale) / scale) * scale;
          ymax = (int)((-scan - scale) / scale) * scale;
        }
        else
          return;
      }
      
      // Grid extents as positive sizes: width in X, depth in Y and width in Z. Layers below Y are
      // skipped or clipped further down.
      sizegrid = new Point3D(Delta(xmin, xmax), Math.Abs(ymax), Delta(zmin, zmax));
      

      Color cgrid = this._colorgrid;
      var brtext = new SolidColorBrush(_colortext);

      MinMax minmax = new MinMax();
      minmax.xmin = xmin;
      minmax.xmax = xmax;
      minmax.zmin = zmin;
      minmax.zmax = zmax;
      minmax.ymax = ymax;

      double xO = 0;
      double zO = 0;
      double yO = 0;

      Orient o3d = new Orient();

      // The list is reset here, so only lines drawn in this pass, marker included, are tracked
      // afterwards.
      _ListLines.Clear();

      if (this.bViewDepthMarker)
      {
        DrawDepthMarker();
      }
      // Floor lines at y = ymax. The lines through the origin (z or x equal to 0) are drawn with
      // thickness 3 to mark the axes.
      for (double z = zmax; z >= zmin; z -= scale)
      {
        double Th = LThick;
        if (z == -yO)
          Th = 3;
        DrawLine(new Point3D(xmin, ymax, z), 
          new Point3D(xmax, ymax, z), 
          Th, cgrid);
      }
      for (double x = xmin; x <= xmax; x += scale)
      {
        double Th = LThick;
        if (x == -xO)
          Th = 3;
        DrawLine(new Point3D(x, ymax, zmin), 
          new Point3D(x, ymax, zmax), 
          Th, cgrid);
      }
      // The back wall at z = zmax gets one horizontal line per depth level. Each level is labelled
      // with its positive depth, for example -y = 500 for y = -500.
      for (double y = 0; y >= ymax; y -= scale)
      {
        this.DrawText(-y, Mv3D, brtext, false,
          new Point3D(xmax + levelMv3D, y + zO, zmax), o3d.YOZ);
        
        DrawLine(new Point3D(xmin, y + zO, zmax),
          new Point3D(xmax, y + zO, zmax),
          LThick, cgrid);
      }
      for (double x = xmin; x <= xmax; x += scale)
      {
        double Th = LThick;
        if (x == -xO)
          Th = 3;
        DrawLine(new Point3D(xO + x, zO, zmax), 
          new Point3D(xO + x, ymax + zO, zmax), 
          Th, cgrid);
      }
      // Left wall at x = xmin: vertical lines for each Z step, then horizontal lines for each
      // depth level.
      for (double z = zmax; z >= zmin; z -= scale)
      {
        double Th = LThick;
        if (z == 0)
          Th = 3;
        DrawLine(new Point3D(xmin, 0, z), 
          new Point3D(xmin, ymax, z), 
          Th, cgrid);
      }
      for (double y = 0; y >= ymax; y -= scale)
      {
        DrawLine(new Point3D(xmin, y, zmin),
          new Point3D(xmin, y, zmax),
          LThick, cgrid);
      }
      
      if (LayList != null)
      {
        Liths ll = new Liths(minmax);
        ll.brcolor = cgrid;
        Liths.ThkLayWall = LitsThickness;
        foreach (var t in LayList)
        {
          // Every layer receives the current opacity and text brush, even one that is skipped.
          t.OpacityLith = OpacityLith;
          t.BrushTextLay = brushText;
          // Layers starting below the grid depth are skipped. A layer crossing it is shortened in
          // place through SetBottom, which changes that LayLith for later calls too.
          if (t.Top > sizegrid.Y)
            continue;
          else
          {
            if (t.Bottom > sizegrid.Y)
              t.SetBottom(sizegrid.Y);
          }
          // With bViewLithsh, layers are added only while the deepest bottom added so far is above
          // -ymax; the first layer found past that depth ends the loop.
          if (bViewLithsh)
          {
            if (MaxDepth(ll) < (-ymax))
            {
              ll.Add(t, this._sizes); 
            }
            else
              break;          
          }
          else
            ll.Add(t, this._sizes);
        }
        ll.Draw(this.ViewPort);
      }

      ModelVisual3D mv3d = new ModelVisual3D();
      mv3d.Content = this.M3DG;
      this.ViewPort.Children.Add(mv3d);
    }

    /// <summary>
    /// Deepest Bottom among the layers already added to ll, or 0 when none are added.
    /// </summary>
    private double MaxDepth(Liths ll)
    {
      List<LayLith> l3d = ll.Lays;
      if (l3d.Count < 1)
        return 0;
      return l3d.Max(t => t.Bottom);
    }
    public double OpacityLith = 0.5;
    
    /// <summary>
    /// At most one decimal with no trailing zero: 1250 gives "1250" and 12.34 gives "12.3", using
    /// the current culture's separator.
    /// </summary>
    private string FormatNumber(double dval)
    {
      return string.Format("{0:0.#}", dval);
    }

    /// <summary>
    /// With lineforexport set, the line becomes a pipe mesh instead, returns null and is not
    /// tracked in _ListLines, so SetOpacity and SetColor do not reach it.
    /// </summary>
    private ScreenSpaceLines3D DrawLine(Point3D pstart, Point3D pend, double tkn, Color clr)
    {
      if (lineforexport)
      {
        DrawLine3D(pstart, pend, tkn, clr);
        return null;
      }

      ScreenSpaceLines3D line = new ScreenSpaceLines3D();
      line.Points.Add(pstart);
      line.Points.Add(pend);
      line.Color = clr;
      line.Thickness = tkn;
      ViewPort.Children.Add(line);
      _ListLines.Add(line);
      return line;
    }
    private ScreenSpaceLines3D DrawLinef(Point3D pstart, Point3D pend, double tkn, Color clr)
    {
      ScreenSpaceLines3D line = new ScreenSpaceLines3D();
      line.Points.Add(pstart);
      line.Points.Add(pend);
      line.Color = clr;
      line.Thickness = tkn;
      ViewPort.Children.Add(line);
      _ListLines.Add(line);
      return line;
    }

    private void DrawLine3D(Point3D pstart, Point3D pend, double tkn, Color clr)
    {
     PipeVisual3D lx = new PipeVisual3D();
      lx.Point1 = pstart;
      lx.Point2 = pend;
      // Thickness is used as the radius, so the pipe diameter is twice tkn.
      lx.Diameter = tkn * 2;
      lx.Fill = new SolidColorBrush(clr);
      ViewPort.Children.Add(lx);
    }
    
    /// <summary>
    /// Formats the number with FormatNumber and adds the label quad to M3DG, oriented by the given
    /// Orient3D's horizontal and vertical vectors.
    /// </summary>
    public void DrawText(double dText, double h, Brush br, bool TwoSides, Point3D Centr, Orient3D o3d)
    {
      Vector3D w = o3d.Horizont;
      Vector3D v = o3d.Vertical;
      this.M3DG.Children.Add(CreateTextLabel3D(FormatNumber(dText),
        br, TwoSides,
        h,
        Centr, w, v));
    }
    public void DrawText(string sText, double h, Brush br, bool TwoSides, Point3D Centr, Orient3D o3d)
    {
      Vector3D w = o3d.Horizont;
      Vector3D v = o3d.Vertical;
      this.M3DG.Children.Add(CreateTextLabel3D(sText,
        br, TwoSides,
        h,
        Centr, w, v));
    }
    /// <summary>
    /// Same as the string DrawText, but adds the quad to the given group and returns it to the
    /// caller.
    /// </summary>
    public GeometryModel3D gmDrawText(Model3DGroup m3dgl, string sText, double h, Brush br, bool TwoSides, Point3D Centr, Orient3D o3d)
    {
      Vector3D w = o3d.Horizont;
      Vector3D v = o3d.Vertical;
      GeometryModel3D gm3d = CreateTextLabel3D(sText,
        br, TwoSides,
        h,
        Centr, w, v);
      m3dgl.Children.Add(gm3d);
      return gm3d;
    }
    public GeometryModel3D gmDrawText(string sText, double h, Brush br, bool TwoSides, Point3D Centr, Orient3D o3d)
    {
      Vector3D w = o3d.Horizont;
      Vector3D v = o3d.Vertical;
      GeometryModel3D gm3d= CreateTextLabel3D(sText,
        br, TwoSides,
        h,
        Centr, w, v);
      this.M3DG.Children.Add(gm3d);
      return gm3d;
    }

    /// <summary>
    /// Builds a flat quad textured with a WPF Label through a VisualBrush. The quad is centred on
    /// center and spans over (text direction) and up (height).
    /// </summary>
    public GeometryModel3D CreateTextLabel3D(string text, Brush textColor,
  bool bDoubleSided, double height, Point3D center, Vector3D over, Vector3D up)
    {

      Label label = new Label { Content = text };

      label.Foreground = textColor;
      label.FontFamily = new FontFamily("Times New Roman");
      label.BorderBrush = textColor;
      label.BorderThickness = new Thickness(0, 0, 0, 0);
      // The white background has opacity 0, so only the text shows on the quad.
      label.Background = new SolidColorBrush(System.Windows.Media.Brushes.White.Color)
      {
        Opacity = 0
      };
      DiffuseMaterial material = new DiffuseMaterial();
      material.Brush = new VisualBrush(label);

      // determine the total width and position of the plane
      double w = text.Length * (height * 0.7);
      Point3D topleft = center - (w / 2) * over - (height / 2) * up;

      // build the geometry
      Point3D vert1 = topleft + up * 1 * height;
      Point3D vert2 = topleft + over * w;
      Point3D vert3 = topleft + up * 1 * height + over * w;
      MeshGeometry3D mesh = new MeshGeometry3D();
      mesh.Positions = new Point3DCollection();
      mesh.Positions.Add(topleft);
      mesh.Positions.Add(vert1);
      mesh.Positions.Add(vert2);
      mesh.Positions.Add(vert3);
      // The double-sided copy repeats the four corners with reversed winding, so it faces the
      // opposite way, and its U texture coordinates are swapped.
      if (bDoubleSided)
      {
        mesh.Positions.Add(topleft);
        mesh.Positions.Add(vert1);
        mesh.Positions.Add(vert2);
        mesh.Positions.Add(vert3);
      }
      mesh.TriangleIndices.Add(0);
      mesh.TriangleIndices.Add(3);
      mesh.TriangleIndices.Add(1);
      mesh.TriangleIndices.Add(0);
      mesh.TriangleIndices.Add(2);
      mesh.TriangleIndices.Add(3);
      if (bDoubleSided)
      {
        mesh.TriangleIndices.Add(4);
        mesh.TriangleIndices.Add(5);
        mesh.TriangleIndices.Add(7);
        mesh.TriangleIndices.Add(4);
        mesh.TriangleIndices.Add(7);
        mesh.TriangleIndices.Add(6);
      }
      // V is 0 at the up edge and 1 at the lower edge, so the label image is upright along the up
      // vector.
      mesh.TextureCoordinates.Add(new Point(0, 1));
      mesh.TextureCoordinates.Add(new Point(0, 0));
      mesh.TextureCoordinates.Add(new Point(1, 1));
      mesh.TextureCoordinates.Add(new Point(1, 0));
      if (bDoubleSided)
      {
        mesh.TextureCoordinates.Add(new Point(1, 1));
        mesh.TextureCoordinates.Add(new Point(1, 0));
        mesh.TextureCoordinates.Add(new Point(0, 1));
        mesh.TextureCoordinates.Add(new Point(0, 0));
      }

      // add to model
      GeometryModel3D model = new GeometryModel3D(mesh, material);
      return model;
    }
  }
}

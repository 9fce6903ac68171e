/*
 * Builds a 3D lithology section from a list of layers and adds it to a HelixToolkit viewport. Draw
 * walks the layers in list order and gives each its own model group. Each group holds two faces
 * tiled with the layer's texture, one at minimum X and one at maximum Z, plus six flat rectangles
 * that form a thick border wall behind them. The textured faces come from GenTiles, which cuts
 * each face into quads sized to the texture's proportions. Layer names are gathered into one
 * shared group that is added to the viewport last. Add must run before Draw, because GenTiles
 * reads the scene sizes that Add stores.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media.Media3D;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace W3DControl
{
    /// <summary>
    /// Коллекция слоев Литологии
    /// </summary>
    public class Liths
    {
        /// <summary>
        /// Despite its name, Draw uses this only as a per-character width factor when it estimates
        /// a label's length; the layer brushes take their opacity from each layer's OpacityLith.
        /// </summary>
        public const double DefOpacity = 0.7; // прозрачность

        // толщина стен слоев
        public static double ThkLayWall = 250;

        // 3d объект литологии
        public Model3DGroup m3dg = null;
        public GeometryModel3D gm3dLith = null;
        /// <summary>
        /// Every Add overwrites this, so the last call wins. GenTiles reads MaxXYZ from it for any
        /// layer that has a texture.
        /// </summary>
        SizeScene _sizes = null;
        /// <summary>
        /// Set only by the MinMax constructor; Draw takes the section's X and Z bounds from it.
        /// </summary>
        MinMax _sminmax;
        
        /// <summary>
        /// Draw uses this for every new border brush. SetLaysBColor changes only the layers, not
        /// this field.
        /// </summary>
        public Color brcolor = Brushes.Red.Color;

        public double Opacity=0.85;

        public Liths() { }
        public Liths(MinMax smm) { _sminmax = smm; }

        public void Add(string NameLayer, double DepthLayer, double HeightLayer, SizeScene sizes, BitmapImage Texture) { _LaysList.Add(new LayLith(DepthLayer, HeightLayer, NameLayer, Texture)); _sizes = sizes; }
        public void Add(LayLith Lay,SizeScene sizes) { _LaysList.Add(Lay); _sizes = sizes; }
        /// <summary>
        /// Взять слой по индексу
        /// </summary>
        /// <param name="index"></param>
        /// <returns>LayLith</returns>
        public LayLith GetLayer(int index) { return _LaysList[index]; }

        /// <summary>
        /// Passes the value to each layer in turn; what that does to brushes already drawn depends
        /// on LayLith.SetOpacity.
        /// </summary>
        public void SetLaysOpacity(double invisible)
        {
            foreach (LayLith Lay in _LaysList)
            {
                Lay.SetOpacity(invisible);
            }
        }
        public void SetLaysBColor(Color bc)
        {
            foreach (LayLith Lay in _LaysList)
            {
                Lay.SetBorderColor(bc);
            }
        }
        List<LayLith> _LaysList = new List<LayLith>(); // массив слоев в геологическом разрезе Lithology
        public int Count { get { return _LaysList.Count; } }
        public List<LayLith> Lays { get { return _LaysList; } }
    
        // вернуть список растяжек
        void AddTxtrCoordinate(string points, MeshGeometry3D mg)
        {
            string parspoint = "";
            string s1 = "";

            for (int I = 0; I < points.Length; I++)
            {
                s1 = points[I].ToString();
                if (s1 == " ")
                {
                    mg.TextureCoordinates.Add(Point.Parse(parspoint));
                    parspoint = "";
                }
                else
                {
                    parspoint += s1;
                }
            }
            mg.TextureCoordinates.Add(Point.Parse(parspoint));
        }  
        // Добавить точку
        int AddPoint(double X, double Y, double Z, MeshGeometry3D MG)
        {
            // Returns the new vertex's index so that callers can build triangle indices from it.
            MG.Positions.Add(new Point3D(X, Y, Z));
            return MG.Positions.Count - 1;
        }
        int AddPoint(Point3D p3d, MeshGeometry3D MG)
        {
            MG.Positions.Add(p3d);
            return MG.Positions.Count - 1;
        }
        /// <summary>
        /// Builds one horizontal row of mesh vertices. size.X is the length to cover and steps.X is
        /// the tile width, which must be positive for the loop to end. steps.Y is the depth offset
        /// of this row: it is added when LeftTop.Y is positive and subtracted otherwise, so rows at
        /// or below zero go further down.
        /// </summary>
        List<Point3D> AddRow(Point size, Point steps, Point3D LeftTop,bool plusx)
        {
            List<Point3D> rw = new List<Point3D>();
            double x = 0;
            // Points are stepped along X, or along Z when plusx is false, from LeftTop toward the
            // opposite corner at smaller X or Z. Every point in the row sits at a Y offset of
            // steps.Y.
            for (x = 0; x < size.X; x += steps.X)
            {
                if (plusx)
                {
                    rw.Add(new Point3D(LeftTop.X - x, LeftTop.Y > 0 ? LeftTop.Y + steps.Y : LeftTop.Y - steps.Y, LeftTop.Z));
                }
                else
                {
                    rw.Add(new Point3D(LeftTop.X, LeftTop.Y > 0 ? LeftTop.Y + steps.Y : LeftTop.Y - steps.Y, LeftTop.Z - x));
                }
            }
            // When the loop ends, x - steps.X is the last offset emitted, and sm is the gap from
            // it to the far edge. With size.X = 25 and step 10, the row gets 0, 10 and 20; the
            // loop ends at x = 30, sm = 5, and the extra point lands at LeftTop - 25, exactly on
            // the edge.
            double sm = Math.Abs(x - steps.X - size.X);
            if (sm>0)
            {
                if (plusx)
                {
                    rw.Add(new Point3D(LeftTop.X - x - sm + steps.X, LeftTop.Y > 0 ? LeftTop.Y + steps.Y : LeftTop.Y - steps.Y, LeftTop.Z));
                }
                else
                {
                    rw.Add(new Point3D(LeftTop.X, LeftTop.Y > 0 ? LeftTop.Y + steps.Y : LeftTop.Y - steps.Y, LeftTop.Z - x + steps.X - sm));
                }
            }
            return rw;
        }

        double Det(double v1, double v2) { return Math.Abs(v1 - v2); }

        /// <summary>
        /// Returns null when the layer has neither texture; Draw then skips both textured faces.
        /// Otherwise it builds a grid of rows from the top to the bottom of the face and joins each
        /// pair of neighbouring rows into quads.
        /// </summary>
        MeshGeometry3D GenTiles(LayLith lay, Point3D LeftTop, Point3D RightBottom)
        {
            if (lay._bmiTexture == null && lay._bmiTextureIS == null) return null;

            double ystep = Math.Abs(LeftTop.Y - RightBottom.Y);
            double mlt = lay._bmiTexture == null ? lay._bmiTextureIS.Width : lay._bmiTexture.Width;
            double smlt = lay._bmiTexture == null ? lay._bmiTextureIS.Height : lay._bmiTexture.Height;
            // Each tile is mlt*dl wide, which is a tenth of MaxXYZ, and smlt*dl tall, which keeps
            // the image's aspect ratio. With MaxXYZ = 1000 and a 100x50 texture, dl = 1 and tiles
            // are 100 by 50. When MaxXYZ is 0, the summed layer heights are used instead.
            double dl = (_sizes.MaxXYZ) / 10 / mlt;
            if (dl == 0)
            {
                dl = Lays.Sum(t => t.Height) / 10 / mlt;
            }
            List<List<Point3D>> rowarr = new List<List<Point3D>>();
            // A face at constant X has rows running along Z, and a face at constant Z has rows
            // running along X. If neither coordinate matches, no rows are made and an empty mesh
            // is returned.
            if (LeftTop.X==RightBottom.X)
            {
                double sx = 0;
                // Each pass adds a row sx units below the top, stepping by one tile height.
                for (sx = 0; sx <= ystep; sx += (smlt * dl))
                {
                    rowarr.Add (AddRow(new Point(Math.Abs(LeftTop.Z - RightBottom.Z), Math.Abs(LeftTop.Y - RightBottom.Y)), new Point(mlt * dl, sx), LeftTop,false));
                }
                // Adds a row at the full height ystep, so the lowest quads reach the bottom edge
                // of the face.
                if (Math.Abs(sx-ystep)>0)
                {
                    rowarr.Add (AddRow(new Point(Math.Abs(LeftTop.Z - RightBottom.Z), Math.Abs(LeftTop.Y - RightBottom.Y)), new Point(mlt * dl, ystep), LeftTop,false));
                }
            }
            else if (LeftTop.Z==RightBottom.Z)
            {
                double sx = 0;
                for (sx = 0; sx <= ystep; sx += (smlt * dl))
                {
                    rowarr.Add (AddRow(new Point(Math.Abs(LeftTop.X - RightBottom.X), Math.Abs(LeftTop.Y - RightBottom.Y)), new Point(mlt * dl, sx), LeftTop,true));                    
                }
                if (Math.Abs(sx-ystep)>0)
                {
                    rowarr.Add (AddRow(new Point(Math.Abs(LeftTop.X - RightBottom.X), Math.Abs(LeftTop.Y - RightBottom.Y)), new Point(mlt * dl, ystep), LeftTop,true));
                }
            }


            MeshGeometry3D mgall = new MeshGeometry3D ();

            // Every quad gets four fresh vertices instead of sharing them with its neighbours, so
            // each quad can carry its own texture coordinates.
            for (int i = 0; i < rowarr.Count - 1; i++)
            {
                var row = rowarr[i];
                var nextRow = rowarr[i + 1];
                for (int j = 0; j < row.Count - 1; j++)
                {                    
                    int ip1 = AddPoint(row[j], mgall);
                    int ip2 = AddPoint(nextRow[j], mgall);
                    int ip3 = AddPoint(nextRow[j + 1], mgall);
                    int ip4 = AddPoint(row[j + 1], mgall);
                    // dpx is the quad's height. dp is its width, measured along X or along Z when
                    // X does not change.
                    double dpx = Amns(rowarr[i][j].Y, rowarr[i + 1][j + 1].Y);
                    double dp = Amns(row[j].X, row[j + 1].X);
                    if (dp == 0)
                    {
                        dp = Amns(row[j].Z, row[j + 1].Z);
                    }
                    // A full tile maps the texture from 0 to 1. An edge piece gets a fraction,
                    // rounded to one decimal, so the image is cut off rather than stretched. With
                    // a tile width of 100, a piece 40 wide gets xp = 0.4.
                    double xp = Math.Round(dp / (mlt * dl), 1);
                    double yp = Math.Round(dpx / (smlt * dl), 1);
                    string sxp = xp.ToString();
                    string syp = yp.ToString();
                    int[] mm = new int[] { ip1, ip2, ip3, ip1, ip3, ip4 };
                    foreach (int m in mm) mgall.TriangleIndices.Add(m);
                    // ToString uses the current culture and may write a decimal comma, which would
                    // clash with the comma that separates x and y. ReplaceZtoP turns it into a
                    // point. Corner order matches ip1 to ip4.
                    AddTxtrCoordinate (
                        string.Format("0,0 0,{0} {1},{2} {3},0", ReplaceZtoP(syp), ReplaceZtoP(sxp), ReplaceZtoP(syp), ReplaceZtoP(sxp)),
                        mgall
                    );
                }
            }

            return mgall;
        }
        double Amns(double val1, double val2) { return Math.Abs(val1 - val2); }
        string RPZ(double val) { return val.ToString().Replace(",", "."); }
        string ReplaceZtoP(string val) { return val.Replace(",", "."); }
        /// <summary>
        /// Builds one quad from four corners given in order and maps the whole texture onto it,
        /// from 0,0 to 1,1.
        /// </summary>
        MeshGeometry3D Rectangle3D(Point3D LeftTop, Point3D RightTop, Point3D RightBottom, Point3D LeftBottom)
        {
            MeshGeometry3D mg = new MeshGeometry3D();
            int i1 = AddPoint(LeftTop, mg);
            int i2 = AddPoint(RightTop, mg);
            int i3 = AddPoint(RightBottom, mg);
            int i4 = AddPoint(LeftBottom, mg);
            // Both triangles follow the order of the corners passed in. WPF treats
            // counterclockwise triangles as front faces and no back material is set, so swapping
            // the corners hides the face from the other side.
            int[] mm = new int[] { i1, i2, i4, i2, i3, i4 };
            foreach (int m in mm) mg.TriangleIndices.Add(m);
            AddTxtrCoordinate("0,0 1,0 1,1 0,1", mg);
            return mg;
        }

        /// <summary>
        /// Нарисовать Литологию
        /// </summary>
        /// <param name="vp">HelixToolkit.Wpf.HelixViewport3D viewport</param>
        public void Draw (HelixToolkit.Wpf.HelixViewport3D vp)
        {
            // or.ZOX sets the plane for the layer labels.
            Orient or = new Orient();
            System.Windows.Media.Media3D.ModelVisual3D m3dModel = null;

            // Moves the textured faces 1 unit beyond the data at minimum X and maximum Z.
            double MDL = 1;
            double xmin = _sminmax.xmin - MDL;
            double xmax =_sminmax.xmax;
            double zmin = _sminmax.zmin;
            double zmax = _sminmax.zmax + MDL;

            m3dg = null;
            DiffuseMaterial material = null;

            System.Windows.Media.Media3D.Model3DGroup AllTogether = new Model3DGroup();

            foreach (LayLith lay in _LaysList)
            {
                m3dModel = new System.Windows.Media.Media3D.ModelVisual3D();

                m3dg = new Model3DGroup();
                material = new DiffuseMaterial();
                // Prefers _bmiTexture and falls back to _bmiTextureIS; GenTiles makes the same
                // choice for its sizes.
                ImageBrush ib = new ImageBrush() { Opacity = lay.OpacityLith, ImageSource = lay._bmiTexture == null ? lay._bmiTextureIS : lay._bmiTexture };
                material.Brush = ib;
                
                //back rectangle
                DiffuseMaterial borderlith = new DiffuseMaterial ();
                SolidColorBrush scb = new SolidColorBrush(brcolor);
                scb.Opacity = lay.OpacityLith;
                borderlith.Brush = scb;

                // Depth is negated, so a layer's Top and Bottom become Y values below zero. GFw
                // runs along Z at xmin, and GBk runs along X at zmax.
                MeshGeometry3D GFw = GenTiles(lay, new Point3D(xmin, -lay.Top, zmax), new Point3D(xmin, -lay.Bottom, zmin));
                MeshGeometry3D GBk = GenTiles(lay, new Point3D(xmax, -lay.Top, zmax), new Point3D(xmin, -lay.Bottom, zmax));

                double wth = ThkLayWall;

                // The six rectangles form an L-shaped wall ThkLayWall thick behind the two faces.
                // Each arm has an end cap, an outer face and a top face at the layer's top. No
                // bottom faces are built.
                MeshGeometry3D GFw1 = Rectangle3D(new Point3D(xmin - wth, -lay.Top, zmin), new Point3D(xmin, -lay.Top, zmin), new Point3D(xmin, -lay.Bottom, zmin), new Point3D(xmin - wth, -lay.Bottom, zmin));
                MeshGeometry3D GFw2 = Rectangle3D(new Point3D(xmin - wth, -lay.Top, zmax + wth), new Point3D(xmin - wth, -lay.Top, zmin), new Point3D(xmin - wth, -lay.Bottom, zmin), new Point3D(xmin - wth, -lay.Bottom, zmax + wth));
                MeshGeometry3D GFw3 = Rectangle3D(new Point3D(xmin, -lay.Top, zmax + wth), new Point3D(xmin, -lay.Top, zmin), new Point3D(xmin - wth, -lay.Top, zmin), new Point3D(xmin - wth, -lay.Top, zmax + wth));
                MeshGeometry3D GBk1 = Rectangle3D(new Point3D(xmax, -lay.Top, zmax), new Point3D(xmax, -lay.Top, zmax + wth), new Point3D(xmax, -lay.Bottom, zmax + wth), new Point3D (xmax, -lay.Bottom, zmax));
                MeshGeometry3D GBk2 = Rectangle3D(new Point3D(xmax, -lay.Top, zmax + wth), new Point3D(xmin - wth, -lay.Top, zmax + wth), new Point3D(xmin - wth, -lay.Bottom, zmax + wth), new Point3D(xmax, -lay.Bottom, zmax + wth));
                MeshGeometry3D GBk3 = Rectangle3D(new Point3D(xmin, -lay.Top, zmax + wth), new Point3D(xmax, -lay.Top, zmax + wth), new Point3D(xmax, -lay.Top, zmax), new Point3D (xmin, -lay.Top, zmax));

                // Upper limit for label height: a fortieth of ymax. With ymax = 2000, wts = 50.
                double wts = Math.Abs((_sminmax.ymax / 10) * 0.25);
                                
                // grid name

                Grid3D grd3d = new Grid3D() { M3DGP=m3dg };

                // Both faces are null when the layer has no texture, which leaves only the border.
                if (GFw != null && GBk != null)
                {
                    m3dg.Children.Add(new GeometryModel3D(GFw, material));
                    m3dg.Children.Add(new GeometryModel3D(GBk, material));
                }


                m3dg.Children.Add(new GeometryModel3D(GFw1, borderlith));
                m3dg.Children.Add(new GeometryModel3D(GFw2, borderlith));
                m3dg.Children.Add(new GeometryModel3D(GFw3, borderlith));
                m3dg.Children.Add(new GeometryModel3D(GBk1, borderlith));
                m3dg.Children.Add(new GeometryModel3D(GBk2, borderlith));
                m3dg.Children.Add(new GeometryModel3D(GBk3, borderlith));

                // Thin layers get a label twice their height, and others get wts. With wts = 50, a
                // 20-high layer gets 40 and a 100-high layer gets 50.
                double wtlay = lay.Height < wts ? lay.Height * 2 : wts;
                // Estimated label length, used to centre the label along Z around zmin at the
                // layer's mid-depth.
                double hghtext = (wtlay * DefOpacity) * lay.Name.Length;             
                grd3d.gmDrawText(AllTogether, lay.Name, wtlay, lay.BrushTextLay, false, new Point3D(xmin + 5, -(lay.Top + (lay.Height / 2)), zmin - (hghtext / 2)), or.ZOX);

                lay.GMaterial = material;
                lay.BMaterial = borderlith;
                // Reads the material of whatever model is last in the group given to Grid3D, so
                // adding models to m3dg after the label call changes what is stored here.
                lay.LMaterial = (grd3d.M3DGP.Children.Last() as GeometryModel3D).Material as DiffuseMaterial;

                m3dModel.Content = m3dg;
                
                // Each Draw adds one visual per layer, plus one for the labels, to vp.Children;
                // nothing is removed here.
                vp.Children.Add(m3dModel);
            }
            vp.Children.Add (new ModelVisual3D() { Content = AllTogether });

        }

    }
}

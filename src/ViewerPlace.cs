namespace W3DControl
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Input;

    using HelixToolkit.Wpf;
    using System.Windows.Media.Media3D;
    using CalcLibrary;

    /// <summary>
    /// Вывод плоскости и обработка перемещения по вертикальной оси
    /// </summary>
    class ViewerPlace
    {
        /// <summary>
        /// Доска перемещения
        /// </summary>
        ModelUIElement3D mui3d = new ModelUIElement3D();
        MeshGeometry3D mg3d = new MeshGeometry3D();
        MeshGeometry3D mg3ddef = new MeshGeometry3D();
        Point mCursor= new Point(0.0,0.0);
        UserControl1 _UC;
        double _Depth, _CurDepth;

        Point3D _center;
        Vector3D _VectorA;
        Vector3D _VectorB;
        double _sizeplace;

        /// <summary>
        /// Размер плоскости
        /// </summary>
        public double SizePlace
        {
            get { return _sizeplace; }
            set { _sizeplace = value; }
        }

        /// <summary>
        /// Координаты смещения плоскости по осям
        /// </summary>
        public Point3D cPoint
        {
            get { return _center; }
            set { _center = value; }
        }
        /// <summary>
        /// UI элемента плоскости перемещения
        /// </summary>
        public ModelUIElement3D WPlace3D
        {
            get { return mui3d; }
        }

        /// <summary>
        /// Создать с начальными координатами
        /// </summary>
        public ViewerPlace()
        {

        }
        /// <summary>
        /// Создать плоскость по размеру скважины с центральной точкой в начале координат
        /// </summary>
        /// <param name="ucset"></param>
        public ViewerPlace(UserControl1 ucset)
        {
            // Half of the well's widest outer diameter, so the plane spans that full diameter
            // around its centre. With no pipes this is 0 and the plane has no area.
            SizePlace = ucset.Well.MaxDiameter/2.0;
            _UC = ucset;
            // The centre has to be set before the mesh is built, because the corner Y comes from
            // it.
            SetCp(new Point3D(0.0, 0.0, 0.0));
            CreateViewer();
        }
        /// <summary>
        /// Создать плоскость с заданной центральной точкой. Плоскость расчитывать по углам
        /// </summary>
        /// <param name="cP"></param>
        public ViewerPlace(Point3D cP)
        {
            SetCp(cP);
            CreateViewer();
        }
        /// <summary>
        /// Создать плоскость по двум векторам A и B
        /// </summary>
        /// <param name="cP">Центр плоскости</param>
        /// <param name="vA">Вектор А</param>
        /// <param name="vB">Вектор В</param>
        public ViewerPlace(Point3D cP, Vector3D vA, Vector3D vB)
        {
            SetCp(cP);
            _VectorA = vA;
            _VectorB = vB;
            CreateViewer();
        }
        /// <summary>
        /// Создать плоскость с вращением по двум вертикалям X и Z
        /// </summary>
        /// <param name="cP">Центральная точка плоскости</param>
        public ViewerPlace(Point3D cP, double AngleX, double AngleZ)
        {
            SetCp(cP);
            CreateViewer();
        }

        /// <summary>
        /// Вывести или спрятать на сцене плоскость перемещения
        /// </summary>
        /// <param name="setvisible"></param>
        public void WPlaceVisible(bool setvisible)
        {
            if (mui3d == null) return;
            if (setvisible)
                mui3d.Visibility = Visibility.Visible;
            else
                mui3d.Visibility = Visibility.Hidden;
        }
      
        /// <summary>
        /// Отцентрировать плоскость в новую точку
        /// </summary>
        /// <param name="cP">Новая точка</param>
        public void SetCp(Point3D cP)
        {
            cPoint = cP;
     
        }

        /// <summary>
        /// Создать плоскость по центру
        /// </summary>
        void CreateViewer()
        {
            // Handlers are attached on every build. If this is called again on the same element,
            // they are added a second time.
            mui3d.MouseDown += new MouseButtonEventHandler(mui3d_MouseDown);
            mui3d.MouseMove += new MouseEventHandler(mui3d_MouseMove);
            
            SolidColorBrush ssoc = new SolidColorBrush(Brushes.GreenYellow.Color);
            ssoc.Opacity = 0.5;

            DiffuseMaterial dm = new DiffuseMaterial() { Brush = ssoc };

            // The quad lies flat in the XZ plane at height cPoint.Y, with corners at ±s. For
            // example, s = 0.1 gives a 0.2 × 0.2 square.
            double s = SizePlace;
            mg3d.Positions.Add(new Point3D(-s, cPoint.Y, s));
            mg3d.Positions.Add(new Point3D(s, cPoint.Y, s));
            mg3d.Positions.Add(new Point3D(s, cPoint.Y, -s));
            mg3d.Positions.Add(new Point3D(-s, cPoint.Y, -s));
            // Four triangles, with each half of the square wound both ways, so it shows from above
            // and below without back-face culling hiding it.
            foreach (int n3d in new int[] { 0, 2, 1, 3, 2, 0, 1, 2, 0, 0, 2, 3 })
            { mg3d.TriangleIndices.Add(n3d); }

            GeometryModel3D gmd3 = new GeometryModel3D(mg3d, dm);
           
            mui3d.Model = gmd3;

            // This keeps an untransformed copy of the mesh. Placement only ever changes
            // Model.Transform, never the positions.
            mg3ddef = mg3d.Clone();

            // A depth of -1 asks the well for depth +1, so the first placement lands just below
            // the surface.
            SetMarkerPosition(-1);  
        }


        /// <summary>
        /// Установить новое положение маркера по оси Глубина
        /// </summary>
        /// <param name="HDepth">Глубина</param>
        public void SetMarkerPosition(double HDepth)
        {
            _Depth = HDepth;

            PointC3D pstart=new PointC3D(new Point3D(0, 0, 0),0,0);

                if(_UC != null && _UC.GetWell != null)
                    pstart=_UC.GetWell.SolveP3d(-HDepth, 0);

            double alx = 0;
            double alz = 0;

                if(pstart!=null)
                {
                    alx=  pstart.Angle;
                    alz = pstart.AngleAzimuth;
                     // Shifts the angles by 90 degrees so that a vertical segment gives a tilt of
                     // 0. For example, Atan of ±90 becomes 0 and 45 becomes -45.
                     alx -= 90;
                     if (alx < -90) alx -= 180;
                    
                     alz -= 90;
                     if (alz < -90) alz -= 180;
                }

            // A null or NullPoint result leaves the earlier transform and _CurDepth as they were,
            // so the plane stays where it last was.
            if (pstart == null || pstart.NullPoint)
              return;

            Transform3DGroup trg3 = new Transform3DGroup();
            // Tilt about X comes first, then heading about Z, both pivoting on cPoint. The
            // translation goes last so the rotations happen before the plane is moved along the
            // trace.
            RotateTransform3D rt3d =
                     new RotateTransform3D(
                        new AxisAngleRotation3D(
                            new Vector3D(1, 0, 0),
                        -alx),
                        cPoint.X, cPoint.Y,cPoint.Z);
            RotateTransform3D rotz3d =
            new RotateTransform3D(
               new AxisAngleRotation3D(
                   new Vector3D(0, 0, 1),
               alz),
               cPoint.X, cPoint.Y, cPoint.Z);

            Transform3D tr3d =
                     new TranslateTransform3D(pstart.Point.X,
                    -cPoint.Y - pstart.Point.Y, pstart.Point.Z);

            trg3.Children.Add(rt3d);
            trg3.Children.Add(rotz3d);

            trg3.Children.Add(tr3d);

            mui3d.Model.Transform = trg3;

            // This updates only on a successful placement, while _Depth keeps the last request
            // even when it fails.
            _CurDepth = HDepth;
            
        }

        public void RotatePlace(Point3D CenterXYZ, double AngleRotate)
        {

            Transform3DGroup trg3 = new Transform3DGroup();
            RotateTransform3D rt3d =
                     new RotateTransform3D(
                        new AxisAngleRotation3D(
                            new Vector3D(1, 0, 0),
                        AngleRotate),
                        CenterXYZ.X, CenterXYZ.Y, CenterXYZ.Z);

            trg3.Children.Add(rt3d);

            // This replaces the whole transform, including the depth placement, until the next
            // call to SetMarkerPosition.
            mui3d.Model.Transform = trg3;
        }
        /// <summary>
        /// Создать новый элемент плоскости
        /// </summary>
        /// <param name="center"></param>
        /// <param name="va"></param>
        /// <param name="vb"></param>
        public void DrawPlace(Point3D center, Vector3D va, Vector3D vb)
        {
            // The new element gets its own mesh, built as by the constructor with two vectors.
            // Anything still holding the old WPlace3D keeps that old element.
            mui3d = new ModelUIElement3D();
            mg3d = new MeshGeometry3D();
            SetCp(center);
            _VectorA = va;
            _VectorB = vb;
            CreateViewer();
        }

        void mui3d_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        void mui3d_MouseMove(object sender, MouseEventArgs e)
        {
        }

    public double CurDepth
    {
        get { return _CurDepth; }
    }
    }
}

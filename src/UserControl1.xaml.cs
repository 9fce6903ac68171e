/*
 * Hosts a HelixToolkit 3D viewport that draws a well. Pipes and a bit are built along the
 * trajectory in SLDirection, and a Grid3D scale with optional lithology layers is drawn around
 * them. casep is both the DataContext and the shared settings store. The wrapper properties write
 * into it, and its PropertyChanged events go through casep_PropertyChanged to update the grid, the
 * marker, the colours and the cross-section panel. GetPoints turns a measured-depth range into 3D
 * path points, and diameters are scaled by the factor from the Set...Factor methods. SLDirection
 * and Well must be filled before pipes are added, and CreateGrid measures whatever is already in
 * the viewport.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;
using System.IO;
using System.Windows.Markup;
using System.Windows.Shapes;
using Util.Bit3d;
using System.ComponentModel;

namespace W3DControl
{
    public partial class UserControl1 : UserControl
    {
        /// <summary>
        /// The handler is attached before clrVisualWindow is written, so any notification raised by
        /// that write reaches casep_PropertyChanged.
        /// </summary>
        public UserControl1()
        {
            InitializeComponent();
            DataContext = casep;
            casep.PropertyChanged += new PropertyChangedEventHandler(casep_PropertyChanged);
            clrVisualWindow = casep.windowcolor;

            // The cross-section panel starts hidden; the visiblemarkerpan case shows it.
            crosssection.Visibility = Visibility.Hidden;

            // Turns off edge antialiasing for the inner Viewport3D.
            RenderOptions.SetEdgeMode(MainViewPort.Viewport, EdgeMode.Aliased);
        }
        /// <summary>
        /// Shared settings object: it is the binding source, the backing store for most public
        /// properties below, and the sender of the events handled in casep_PropertyChanged.
        /// </summary>
        public CaseProperties casep = new CaseProperties();
        /// <summary>
        /// GetPoints reads its SList to compute every pipe and bit path; DeleteScene empties that
        /// list.
        /// </summary>
        public SurveyList SLDirection = new SurveyList(); //Профиль траектории скважины 
        /// <summary>
        /// Mouse position at the last left-button press; MMove measures drags from it.
        /// </summary>
        private Point LDPoint = new Point(0, 0);
        /// <summary>
        /// Divisor for ring sizes in DrawCircle and multiplier for the labels in ScaleLabel, so at
        /// 2 a tick 50 pixels from the middle is labelled 100.
        /// </summary>
        private double zoomscale = 2;

        private bool _ruinterface = false;
        /// <summary>
        /// Setting true rewrites the captions of the settings controls with fixed text and hides
        /// viewmarker, windowcolor and WndColorEdit. Setting false only makes those three visible
        /// again and leaves the captions as they are.
        /// </summary>
        public bool RUInterface
        {
            set {
                if (value)
                {
                    settingsview.Header = settingsview2.Content = "Настройки визуализации:";
                    gs_visiblegrid.Content = "Отображение сетки:"; gs_stepscalegrid.Content = "Рамерность сетки:";
                    gs_gridcolor.Content = "Цвет сетки:"; gs_textcolor.Content = "Цвет текста:"; windowcolor.Content = "Цвет окна:"; visiblelitolog.Content = "Отображать литологию:";
                    crosssection.Header = "Поперечное сечение конструкции:"; currentdepth.Content = "Текущая глубина:";
                    setdepth.Content = "Задать"; atdepth.Content = "Огран. лит."; viewmarker.Content = "Маркер сечения";
                    viewmarker.Visibility = Visibility.Hidden;
                    windowcolor.Visibility = Visibility.Hidden; WndColorEdit.Visibility = Visibility.Hidden;
                }
                else
                {
                    viewmarker.Visibility = Visibility.Visible;
                    windowcolor.Visibility = Visibility.Visible; WndColorEdit.Visibility = Visibility.Visible;
                }
                _ruinterface=value;
            }
            get { 
                        return _ruinterface; 
                } 
        }

        /// <summary>
        /// The getter reports IsVisible, which is also false while the control itself is not shown,
        /// so it can read false right after being set true.
        /// </summary>
        public bool ShowSettingPanel
        {
            set { if (value) settingsview.Visibility = Visibility.Visible; else settingsview.Visibility = Visibility.Hidden; }
            get { return settingsview.IsVisible; }
        }

        private Well3D _W3D;

        /// <summary>
        /// Read-only alias of Well, used by the cross-section code.
        /// </summary>
        public Well3D GetWell { get { return _W3D; } }
        public Well3D Well { set { this._W3D = value; } get { return this._W3D; } }
        
        /// <summary>
        /// Each entry is one list passed to AddSurveys; ClrSurveys, called from DeleteScene,
        /// empties it.
        /// </summary>
        private List<List<Survey>> _Surveys = new List<List<Survey>>();
        public List<List<Survey>> Surveys { get { return _Surveys; } }
        
        
        public string msrDiameter = "millimetres";
        /// <summary>
        /// Unit text appended to the depth label in DrawPipes2D.
        /// </summary>
        public string msrLengthDepth = "metres";
        /// <summary>
        /// Width of the lithology wall; CreateGrid overwrites it with 5% of the scene's largest
        /// size, at least 5.
        /// </summary>
        public double ThicknessLaysWall = 250;

        /// <summary>
        /// Lithology layers. While null, CreateGrid draws no layers and the opacity code skips
        /// them.
        /// </summary>
        public List<LayLith> LayLiths = null;

        /// <summary>
        /// Truncates toward zero, so 3.9 gives "3" and -3.9 gives "-3".
        /// </summary>
        private string ToIntStr(double Value)
        {
            int i = (int)Value;

            return i.ToString();
        }

        public double hdMarker { get { return casep.DHMarker; } set { casep.DHMarker = value; } }

        /// <summary>
        /// Scale from real diameters to scene units. At 0, NewPipe, CreatePipe and NewBit3D fall
        /// back to Pipe3D.IDFactor.
        /// </summary>
        private double _idfactor = 0;
        public Visibility SMTVD { get { return casep.SMTVD; } }
        public void SetDefaultIDFactor() { _idfactor = 0; }
        public double dIDFactor { get { return _idfactor; } }
        /// <summary>
        /// CreateGrid divides this by 100 for the grid's diameter factor; at the default -1 the
        /// grid receives -0.01.
        /// </summary>
        public double _RQ = -1.0d;

        public bool ShowDepthMarker 
        { 
            get 
            { 
                return casep.ShowDepthMarker; 
            } 
            set 
            {
                casep.ShowDepthMarker = value;
            }
        }
        /// <summary>
        /// Makes the largest diameter one ninth of the deepest TVD: maxID 0.5 and maxTVD 900 give
        /// 100 / 0.5 = 200. The division is in double, so maxID 0 gives infinity or NaN rather than
        /// an exception.
        /// </summary>
        public double SetIDFactor(double maxID, double maxTVD)
        {
            double md = maxTVD / 9.0f;
            _idfactor = md / maxID;
            return _idfactor;
        }

        /// <summary>
        /// Same as SetIDFactor with a tenth: maxID 0.5 and maxTVD 1000 give 100 / 0.5 = 200.
        /// </summary>
        public double SetWellBoreFactor(double maxID, double maxTVD)
        {
            double md = maxTVD / 10.0f;
            _idfactor = md / maxID;
            return _idfactor;
        }

        /// <summary>
        /// A fiftieth, so pipes come out thinner: maxID 0.5 and maxTVD 1000 give 20 / 0.5 = 40.
        /// </summary>
        public double SetWellConstructionFactor(double maxID, double maxTVD)
        {
            double md = maxTVD / 50.0f;
            _idfactor = md / maxID;
            return _idfactor;
        }

        /// <summary>
        /// The inner WPF Viewport3D wrapped by the HelixViewport3D.
        /// </summary>
        public Viewport3D VP3DD
        {
            get
            {
                return MainViewPort.Viewport;
            }
        }


        public HelixViewport3D VP3D
        {
            get
            {
                return MainViewPort;
            }
        }

        /// <summary>
        /// Write-only. False restores ScrollAll, not whatever cursor was set before.
        /// </summary>
        public bool CursorWait
        {
            set
            {
                if (value == true)
                    MainViewPort.Cursor = Cursors.Wait;
                else
                    MainViewPort.Cursor = Cursors.ScrollAll;
            }
        }

        /// <summary>
        /// Version of the assembly holding this control; btnAbout_Click shows it.
        /// </summary>
        public string VersionInfo
        {
            get
            {
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// This property and the ones below only forward to casep; any visible effect comes from
        /// casep_PropertyChanged when casep reports the matching property name.
        /// </summary>
        public bool showMarker
        {
            get
            {
                return casep.visiblemarker;
            }
            set
            {
                casep.visiblemarker = value;
            }
        }

        public bool showLitology
        {
            get
            {
                return casep.visiblelitology;
            }
            set
            {
                casep.visiblelitology = value;
            }
        }

        /// <summary>
        /// Depth under the mouse, as set in MainViewPort_MouseMove_1; the label shows it negated.
        /// </summary>
        public double umTVD { get { return casep.umTVD; } }

        public bool showGridScale
        {
            get
            {
                return casep.visiblegrid;
            }
            set
            {
                casep.visiblegrid = value;
            }
        }
        public Color clrGridScale
        {
            get
            {
                return casep.gridcolor;
            }
            set
            {
                casep.gridcolor = value;
            }
        }
        public Color clrTextScale
        {
            get
            {
                return casep.textcolor;
            }
            set
            {
                casep.textcolor = value;
            }
        }

        public Color clrVisualWindow
        {
            get
            {
                return casep.windowcolor;
            }
            set
            {
                casep.windowcolor = value;
            }
        }

        /// <summary>
        /// Stores the caller's list itself, so later changes the caller makes show up in Surveys.
        /// </summary>
        public void AddSurveys(List<Survey> lsrv)
        {
            _Surveys.Add(lsrv);
        }
        public void ClrSurveys()
        {
            _Surveys.Clear();
        }

        /// <summary>
        /// Scene extents from the last CreateGrid. ViewCamera and CreatePlaceViewer do nothing
        /// until it is set.
        /// </summary>
        private SizeScene _sizes;
        public SizeScene GetSizes { get { return _sizes; } }

        /// <summary>
        /// True only for a ModelVisual3D whose content is a Model3DGroup whose first child is
        /// exactly obj2. ActivateLight uses this to find the visual already holding its light.
        /// </summary>
        private Boolean HoldsLight(object obj1, object obj2) {
            // Non-visual children and visuals with any other content do not match.
            if (!(obj1 is ModelVisual3D)) return false;
            if ((obj1 as ModelVisual3D).Content as Model3DGroup != null)
            {
                var a = ((obj1 as ModelVisual3D).Content as Model3DGroup).Children;
                // A first child that is some other Model3D gives null from the as cast, so it
                // never equals a non-null light.
                return a.Count > 0 && a.First() as PointLight == obj2;
            }
            else return false;
        } 

        public bool ViewDepthMarker = false;
        /// <summary>
        /// One point light reused by every ActivateLight call, so the viewport holds one visual for
        /// it rather than one per call.
        /// </summary>
        PointLight sourceLight = null;
        /// <summary>
        /// Moves the light to the camera position. It adds a visual for the light only when no
        /// viewport child already holds it, so repeated calls update the position without stacking
        /// visuals. The colour is set to DarkSlateGray on every call, replacing the White given at
        /// creation.
        /// </summary>
        private void ActivateLight()
        {
            Point3D newPos = MainViewPort.Camera.Position;

            Model3DGroup visual = new Model3DGroup();
            ModelVisual3D mod = new ModelVisual3D();

            if (sourceLight == null)
            {
                sourceLight = new PointLight(Colors.White, newPos);
            }
            else
            {
                sourceLight.Position = newPos;
            }

            sourceLight.Color = Colors.DarkSlateGray;
            var query = (from t in MainViewPort.Children.ToList() where HoldsLight(t, sourceLight) select t).ToList();
            if (query.Count == 0)
            {
                visual.Children.Add(sourceLight);
                mod.Content = visual;
                MainViewPort.Children.Add(mod);
            }
        }

        /// <summary>
        /// Adds a point light at the coordinates of v3d in a new visual on every call, so repeated
        /// calls stack lights. The local sourceLight hides the field of the same name and leaves
        /// ActivateLight's light untouched.
        /// </summary>
        public void SetLight(Vector3D v3d)
        {
            Model3DGroup visual = new Model3DGroup();
            ModelVisual3D mod = new ModelVisual3D();

            DirectionalLight directionalLight = new DirectionalLight();
            PointLight sourceLight = new PointLight(Colors.White, new Point3D(v3d.X, v3d.Y, v3d.Z));

            directionalLight.Color = Colors.White;
            directionalLight.Direction = v3d;

            visual.Children.Add(sourceLight);
            mod.Content = visual;
            MainViewPort.Children.Add(mod);
        }

        /// <summary>
        /// Measures everything currently in the viewport, so it should run after the pipes are
        /// added. It builds a Grid3D of that size, copies the display settings from casep, draws it
        /// and stores it in GridScale. An existing GridScale is not removed here; ClearGridScale
        /// does that.
        /// </summary>
        public void CreateGrid()
        {
            _sizes = new SizeScene(MainViewPort.Children);
            double dMaxxyz = _sizes.MaxXYZ;

            // Grid step is a ninth of the largest size, rounded down to a multiple of 5, and at
            // least 5. MaxXYZ 1000 gives 111.1, then (int)22.2 * 5 = 110; MaxXYZ 30 gives 3.33 and
            // so 5.
            casep.sizescale = (dMaxxyz/9) > 5 ? (int)((dMaxxyz / 9) / 5) * 5 : 5;
            float gridthk = 1;
            double sssc = casep.sizescale;
                
            // Depth runs along negative Y, so the scene height becomes minus the well's maximum
            // depth. Well must be set before this call.
            if (Well.MaxDepth > 0) _sizes.Y = -(Well.MaxDepth);
            Grid3D g3d = new Grid3D(MainViewPort, _sizes, sssc, casep.gridcolor, casep.textcolor);
            
            g3d._diameterFactor = _RQ/100.0;
            
            g3d.Scale = casep.sizescale;
            g3d.GridThickness = gridthk;
            g3d.bViewLiths = casep.visiblelitology;
            g3d.bViewLithsh = casep.visiblelitologyh;
            g3d.bViewDepthMarker = casep.ShowDepthMarker;
            g3d.ColorDepthMarker = casep.ColorDepthMarker;

            // Only turns lineforexport on; a false RenderScreen leaves the grid's own default.
            if (RenderScreen) g3d.lineforexport = RenderScreen;

            if (LayLiths != null)
            {
                // 5% of the largest size, at least 5: MaxXYZ 1000 gives 50, while MaxXYZ 60 gives
                // 3 and so 5.
                ThicknessLaysWall = ((_sizes.MaxXYZ * 0.05) > 5.0) ? _sizes.MaxXYZ * 0.05 : 5.0;
                g3d.LitsThickness = ThicknessLaysWall;

                // A new list holding the same LayLith objects: the grid and this control share the
                // layers but not the list.
                g3d.LayList = new List<LayLith>(LayLiths);
                g3d.bViewLiths = casep.visiblelitology;
                g3d.bViewLithsh = casep.visiblelitologyh;
                // Layers start fully transparent when lithology is hidden, and the label brush
                // takes the same opacity.
                g3d.OpacityLith = casep.visiblelitology ? Liths.DefOpacity : 0;
                g3d.brushText = new SolidColorBrush(casep.textcolor) { Opacity = g3d.OpacityLith };
            }

            
            g3d.DrawGrid();
            // The grid is drawn and then made transparent, not skipped, when visiblegrid is off,
            // so the visiblegrid case can show it later without rebuilding it.
            g3d.SetOpacity(casep.visiblegrid?1:0);

            maxgrid = g3d.sizegrid;
            GridScale = g3d;
        }

        /// <summary>
        /// Same steps as CreateGrid() but uses the caller's extents instead of measuring the
        /// viewport. aSizes itself is stored and its Y is overwritten with minus the well depth, so
        /// the caller's object changes too.
        /// </summary>
        public void CreateGrid(SizeScene aSizes)
        {
            _sizes = aSizes;
            double dMaxxyz = aSizes.MaxXYZ;

            casep.sizescale = (dMaxxyz / 9) > 5 ? (int)((dMaxxyz / 9) / 5) * 5 : 5;
            float gridthk = 1;
            double sssc = casep.sizescale;

            if (Well.MaxDepth > 0) aSizes.Y = -(Well.MaxDepth);
            Grid3D g3d = new Grid3D(MainViewPort, aSizes, sssc, casep.gridcolor, casep.textcolor);

            g3d._diameterFactor = _RQ / 100.0;

            g3d.Scale = casep.sizescale;
            g3d.GridThickness = gridthk;
            g3d.bViewLiths = casep.visiblelitology;
            g3d.bViewLithsh = casep.visiblelitologyh;
            g3d.bViewDepthMarker = casep.ShowDepthMarker;
            g3d.ColorDepthMarker = casep.ColorDepthMarker;

            if (RenderScreen) g3d.lineforexport = RenderScreen;

            if (LayLiths != null)
            {
                ThicknessLaysWall = ((aSizes.MaxXYZ * 0.05) > 5.0) ? aSizes.MaxXYZ * 0.05 : 5.0;
                g3d.LitsThickness = ThicknessLaysWall;

                g3d.LayList = new List<LayLith>(LayLiths);
                g3d.bViewLiths = casep.visiblelitology;
                g3d.bViewLithsh = casep.visiblelitologyh;
                g3d.OpacityLith = casep.visiblelitology ? Liths.DefOpacity : 0;
                g3d.brushText = new SolidColorBrush(casep.textcolor) { Opacity = g3d.OpacityLith };
            }


            g3d.DrawGrid();
            g3d.SetOpacity(casep.visiblegrid ? 1 : 0);

            maxgrid = g3d.sizegrid;
            GridScale = g3d;
        }

        /// <summary>
        /// Grid extent copied from the last grid built by CreateGrid.
        /// </summary>
        public Point3D maxgrid;
        /// <summary>
        /// When true, CreateGrid turns on the grid's lineforexport.
        /// </summary>
        public bool RenderScreen = false;
        /// <summary>
        /// Empties the grid's lines, layer list and model children, removes the visual showing
        /// M3DGP, and drops GridScale. With no grid it does nothing.
        /// </summary>
        public void ClearGridScale()
        {
            if (GridScale == null) return;
            GridScale.ListLinesClear();
            // CreateGrid hands the grid a copy of LayLiths, so this leaves LayLiths as it was.
            if (GridScale.LayList != null) GridScale.LayList.Clear();
            GridScale.M3DGP.Children.Clear();

            // The grid's visual is found by its content reference, because only the model group is
            // kept on the grid.
            Visual3D vis = MainViewPort.Children.ToList().FirstOrDefault((t) => t is ModelVisual3D && (t as ModelVisual3D).Content == GridScale.M3DGP);
            if (vis != null) MainViewPort.Children.Remove(vis);

            // While GridScale is null, the grid cases in casep_PropertyChanged, AutoZoom and
            // SetCameraTarget skip their work until CreateGrid runs again.
            GridScale = null;
        }

        /// <summary>
        /// Ignored when no grid exists.
        /// </summary>
        public void SetDepthMarkerRed(Point XYMarker) { if (GridScale != null) GridScale.DepthMarkerXY = XYMarker; }
        
        /// <summary>
        /// Cross-section viewer, built on first need by CreatePlaceViewer. While it is null, marker
        /// moves and section drawing do nothing.
        /// </summary>
        ViewerPlace vpl = null;
        private void ShowWPlace()
        {
            if (vpl != null)
                vpl.WPlaceVisible(true);
        }

        private void HideWPlace()
        {
            if (vpl != null)
                vpl.WPlaceVisible(false);
        }
        /// <summary>
        /// Last opacity passed to SetLithOpacity.
        /// </summary>
        public double OpacityLith = 0.5;
        /// <summary>
        /// Applies the opacity to every layer in LayLiths. A later visiblelitology change overrides
        /// it with 1 or 0.
        /// </summary>
        public void SetLithOpacity(double opacity)
        {
            OpacityLith = opacity;

            if (LayLiths != null)
                foreach (LayLith ll in LayLiths)
                    ll.SetOpacity(opacity);
        }

        #region BINDING
        /// <summary>
        /// Material mode and side flags, set by the NewPipe overloads and read by the five-argument
        /// NewPipe, CreatePipe and NewBit3D. They keep their values between calls.
        /// </summary>
        bool bmetal = false;
        ViewSides b_vs;
        /// <summary>
        /// Routes each casep property change to the view. Names not listed, and sizescale and
        /// showTVDMarker, change nothing.
        /// </summary>
        private void casep_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Moves the cross-section marker and redraws the pipe section at the new depth.
                case "DHMarker":
                    {
                        SetMarker();
                    }
                    break;

                case "visiblemarkerpan":
                    // Showing the panel builds the viewer if the scene allows it, then sets
                    // DHMarker to 1. When casep reports that change, this handler runs again
                    // through the DHMarker case and draws the first section.
                    if (casep.visiblemarkerpan)
                    {
                        crosssection.Visibility = Visibility.Visible;
                        CreatePlaceViewer();
                        casep.DHMarker = 1;
                        ShowWPlace();
                    }
                    else
                    {
                        crosssection.Visibility = Visibility.Hidden;
                        HideWPlace();
                    }
                    break;

                case "umTVD":
                       // umTVD is negative below the surface, so it is negated for display:
                       // -152.456 shows as 152.46.
                       mTVD.Content = string.Format("{0:0.##}", umTVD * -1);
                    break;

                case "ShowDepthMarker":
                    // Hiding the marker also resets its position to (0,0); showing it calls
                    // DrawDepthMarker.
                    if (GridScale != null)
                    {
                        dpMarkerTVD.Visibility = casep.SMTVD;
                        if (casep.ShowDepthMarker)
                        { GridScale.bViewDepthMarker = true; GridScale.DrawDepthMarker(); }
                        else
                        { GridScale.bViewDepthMarker = false; GridScale.DepthMarkerXY = new Point(0, 0); }

                    }
                    break;
                case "ColorDepthMarker":
                    if (GridScale != null)
                    { GridScale.ColorDepthMarker = casep.ColorDepthMarker; }
                    break;

                case "visiblelitology":
                    // Sets the layers fully opaque or invisible, replacing any value from
                    // SetLithOpacity or the grid's OpacityLith.
                    if (LayLiths != null)
                        foreach (LayLith ql in LayLiths)
                            ql.SetOpacity(casep.visiblelitology ? 1 : 0);
                    break;
                case "visiblegrid":
                    if (GridScale != null)
                    {
                        GridScale.SetOpacity(casep.visiblegrid ? 1 : 0);
                    }
                    // The depth-marker toggle is only usable while the grid is shown.
                    viewdmarker.IsEnabled = casep.visiblegrid;
                    break;
                case "gridcolor":
                    // Both colours are passed so the grid text is recoloured with the lines. The
                    // picker's background follows the colour even when there is no grid.
                    if (GridScale != null) 
                    { 
                        GridScale.SetBColor(casep.gridcolor);
                        GridScale.SetColor(casep.gridcolor, casep.textcolor); 
                    }
                    colorPicker1.Background = new SolidColorBrush(casep.gridcolor);
                    break;
                case "textcolor":
                    {
                        if (GridScale != null)
                            GridScale.SetColor(casep.gridcolor, casep.textcolor);
                        TextClrEdit.Background = new SolidColorBrush(casep.textcolor);
                    };
                    break;

                case "windowcolor":
                    {
                        // One brush is shared by the viewport background and the colour swatch.
                        SolidColorBrush bci = new SolidColorBrush(casep.windowcolor);
                        MainViewPort.Background = bci; WndColorEdit.Background = bci;
                    };
                    break;

                case "sizescale":
                    break;

                case "showTVDMarker":
                    break;
                default:
                    break;
            }
        }
        #endregion

        
        /// <summary>
        /// Replaces the camera with a new perspective camera with Y up. AutoZoom then rescales its
        /// position and points it at the grid centre. Callers pass a zero look direction, which
        /// stays in place when AutoZoom returns early with no grid or no camera controller.
        /// </summary>
        private void SetLocationCamera(Point3D position, System.Windows.Media.Media3D.Vector3D lookdir)
        {
            var pc = new System.Windows.Media.Media3D.PerspectiveCamera();
            pc.Position = position;
            pc.LookDirection = lookdir;
            pc.UpDirection = new System.Windows.Media.Media3D.Vector3D(0, 1, 0);
            MainViewPort.Camera = pc;
            AutoZoom();
        }

        public void ViewCam(int index)
        {
            ViewCamera(index);
        }
        
        /// <summary>
        /// Presets: 1 looks from +X at twice the diagonal, 2 from a diagonal corner, 3 from -Z at
        /// twice the diagonal, and 5 from +X and -Z at 1.5 times. 4 and any other number do
        /// nothing. Nothing happens before CreateGrid has run or when the scene size is 0.
        /// </summary>
        private void ViewCamera(int nView)
        {
            if (_sizes == null) return;

            if (_sizes.MaxXYZ != 0)
                switch (nView)
                {
                    case 1:
                        SetLocationCamera(
                            new Point3D(_sizes.Diagonale * 2.0f, _sizes.cym, _sizes.czm),
                            new System.Windows.Media.Media3D.Vector3D(0, 0, 0)
                        );
                        break;
                    case 2:
                        SetLocationCamera(
                            new Point3D(
                                _sizes.Diagonale,
                                _sizes.Diagonale,
                                -_sizes.Diagonale),
                            new System.Windows.Media.Media3D.Vector3D(0, 0, 0)
                        );
                        break;
                    case 3:
                        SetLocationCamera(
                            new Point3D(
                                _sizes.cxm,
                                _sizes.cym,
                                -_sizes.Diagonale * 2f),
                            new System.Windows.Media.Media3D.Vector3D(0, 0, 0)
                        );
                        break;
                    case 5:
                        SetLocationCamera(
                            new Point3D(
                                _sizes.Diagonale * 1.5f,
                                _sizes.cym,
                                -_sizes.Diagonale * 1.5f),
                            new System.Windows.Media.Media3D.Vector3D(0, 0, 0)
                        );
                        break;

                    case 4:
                        break;
                }
        }

        /// <summary>
        /// Builds the viewer once, so slider3.Maximum keeps the value from the first build. With no
        /// scene size or Well yet, it returns and leaves vpl null.
        /// </summary>
        private void CreatePlaceViewer()
        {
            if (vpl == null)
            {
                
                if (GetSizes == null) return;

                if (Well == null) return;

                vpl = new ViewerPlace(this);
                
                MainViewPort.Children.Add(vpl.WPlace3D);
                // Turning the marker on here goes through casep, so any handler for visiblemarker
                // sees it.
                casep.visiblemarker = true;

                slider3.Maximum = GetSizes.dym;
            }
        }

        /// <summary>
        /// Keeps the X and Z of the current look direction and replaces Y with five times RadiusCam
        /// times the sine of the angle in degrees. Angle 30 and radius 10 give Y = 5 * 0.5 * 10 =
        /// 25. The camera must be a PerspectiveCamera.
        /// </summary>
        private System.Windows.Media.Media3D.Vector3D LookCamV3D(double angle)
        {
            System.Windows.Media.Media3D.Vector3D lookdir = (MainViewPort.Camera as System.Windows.Media.Media3D.PerspectiveCamera).LookDirection;

            double rad = casep.RadiusCam;
            double sina = System.Math.Sin(angle * System.Math.PI / 180) * rad;

            return new System.Windows.Media.Media3D.Vector3D(lookdir.X, sina * 5, lookdir.Z);
        }

        /// <summary>
        /// Builds a new camera at the same X and Z with Y set to height and the old look direction.
        /// Settings not copied, such as the field of view, take their defaults.
        /// </summary>
        private void CameraLiftUpDown(double height)
        {
            System.Windows.Media.Media3D.PerspectiveCamera pc = new System.Windows.Media.Media3D.PerspectiveCamera();

            System.Windows.Media.Media3D.Point3D newp = (MainViewPort.Camera as System.Windows.Media.Media3D.PerspectiveCamera).Position;
            System.Windows.Media.Media3D.Vector3D lookdir = (MainViewPort.Camera as System.Windows.Media.Media3D.PerspectiveCamera).LookDirection;
            
            pc.Position = new System.Windows.Media.Media3D.Point3D(newp.X, height, newp.Z);
            pc.LookDirection = lookdir;
            pc.UpDirection = new System.Windows.Media.Media3D.Vector3D(0, 1, 0);
            MainViewPort.Camera = pc;
        }

        /// <summary>
        /// Converts through text in the current culture; Single.Parse rounds any digits a float
        /// cannot hold.
        /// </summary>
        private float DtF(double dbl)
        {
            return Single.Parse(dbl.ToString());
        }

        #region Data Pipes
        /// <summary>
        /// Compares magnitudes only: Between(-10, 12, 2) is true, because |10 - 12| = 2 and the
        /// signs are ignored.
        /// </summary>
        private bool Between(double Val, double ValCompare, double Module)
        {
            if (Math.Abs(Math.Abs(Val) - Math.Abs(ValCompare)) <= Module)
                return true;

            return false;
        }

        /// <summary>
        /// Linear interpolation by depth along one segment. Top (0,100,0), bottom (10,200,0) and dh
        /// 150 give a depth step of 50 and an east step of 10 / 100 * 50 = 5, so the result is
        /// (5,150,0). Equal depths return the top point, which avoids dividing by zero.
        /// </summary>
        private TracePoint GetPoint(ITracePoint pTop, ITracePoint pBot, double dh)
        {
            double DistanceDeltaEast = pBot.East - pTop.East;
            double DistanceDeltaDepth = pBot.Depth - pTop.Depth;
            double DistanceDeltaNorth = pBot.North - pTop.North;
            if (DistanceDeltaDepth == 0.0)
                return new TracePoint(pTop.East, pTop.Depth, pTop.North);
            double Delta_East = 0, Delta_North = 0,
            DeltaDepth = -(pTop.Depth - dh);

            Delta_East = (DistanceDeltaEast / DistanceDeltaDepth * DeltaDepth);
            Delta_North = (DistanceDeltaNorth / DistanceDeltaDepth * DeltaDepth);
            return new TracePoint(pTop.East + Delta_East, pTop.Depth + DeltaDepth, pTop.North + Delta_North);
        }
        //new Survey
        private Survey NewSurvey(double MDdepth, ISurveyList ISL)
        {
            // Creates a station at this measured depth and lets the calculator fill in its values
            // from the stations of ISL.
            Survey nspoint = new Survey(MDdepth);
            InclinometryCalculator.CalcIntermediatePoint(ISL, nspoint);
            return nspoint;
        }
        //Извлекает точки траектории скважины в диапазоне между MDTop и MDBottom
        private Trace GetPoints(double MDTop, double MDBottom)
        {
            InclinometryCalculator IC = new InclinometryCalculator();
            // From the surface, one run from MD 0 covers the whole range.
            if (MDTop == 0)
                return IC.CalcInclinometry(SLDirection, new TracePoint(0, 0, 0), 0, MDBottom);

            // Otherwise the path is first computed down to MDTop to get the starting coordinates.
            // It is then recomputed from an interpolated station at MDTop plus every deeper
            // station, so the returned trace starts exactly at MDTop.
            ITracePoint ifP = IC.CalcInclinometry(SLDirection, new TracePoint(0, 0, 0), 0, MDTop).Last();
            Survey ups = NewSurvey(MDTop, SLDirection);
            SurveyList sl = new SurveyList();
            sl.SList.Add(ups);
            foreach (Survey srv in SLDirection.SList)
            {
                if (srv.Depth > MDTop) sl.Add(srv);
            }

            return IC.CalcInclinometry(sl, ifP, 0, MDBottom);
        }
        #endregion

        /// <summary>
        /// When Dmtr is 0, a diameter is derived from the thickness: Ths 20 gives Dmtr 2 and Ths
        /// 19. metal and bvs are stored in fields for the five-argument overload.
        /// </summary>
        public Pipe3D NewPipe(double Dmtr, double Ths, LengthTB ltb, System.Windows.Media.Brush SetBr, double AngleUnCute, bool metal, ViewSides bvs)
        {
            bmetal = metal;
            b_vs = bvs;
            if (Dmtr == 0)
            {
                Dmtr = Ths * .1;
                Ths = Ths - (Dmtr / 2.0f);
            }
                
            return NewPipe(Dmtr, Ths, ltb, SetBr, AngleUnCute);
        }

        /// <summary>
        /// Same as the overload above but clears b_vs, so the pipe is built with all four sides.
        /// </summary>
        public Pipe3D NewPipe(double Dmtr, double Ths, LengthTB ltb, System.Windows.Media.Brush SetBr, double AngleUnCute, bool metal)
        {
            bmetal = metal;
            b_vs = null;
            if (Dmtr == 0)
            {
                Dmtr = Ths * .1;
                Ths = Ths - (Dmtr / 2.0f);
            }

            return NewPipe(Dmtr, Ths, ltb, SetBr, AngleUnCute);
        }

        /// <summary>
        /// Turns the MD range into path points. It then finds the disk nearest the first point
        /// among the existing pipes and uses that disk's angle and centre to align the new pipe.
        /// Finally it builds the mesh, sets the material and adds the pipe to the viewport. Well
        /// must be set; with no pipes, the angle is 0 and the centre is the origin.
        /// </summary>
        public Pipe3D NewPipe(double Dmtr, double Ths, LengthTB aTB, System.Windows.Media.Brush SetBr, double AngleUnCute)
        {
            List<PointC3D> le = new List<PointC3D>();
            double factor = dIDFactor == 0 ? Pipe3D.IDFactor : dIDFactor;

            // A top below the bottom collapses to a zero-length range at Top.
            if (aTB.Top > aTB.Bottom) aTB.Bottom = aTB.Top;

            if (aTB.Top > aTB.Bottom)
                MessageBox.Show(string.Format("Input parameters Error!<|>\n Top MD: <{0}>,\n Bottom MD: <{1}>,\n Diameter: <{2}>", (aTB.Top), (aTB.Bottom), (Dmtr)));

            foreach (ITracePoint itp in GetPoints(aTB.Top, aTB.Bottom))
                le.Add(new PointC3D(new Point3D(itp.East, itp.Depth, itp.North), 0, 0));

            Point3D l3d = le.First().Point;
            double oldl = double.MaxValue;
            Disk3D d3r = null;
            foreach (Pipe3D dpipe in Well.listP3D)
            {
                if (dpipe != null)
                {
                    // Takes each pipe's disk nearest l3d; the <= lets a later pipe win a tie.
                    Disk3D lDisk = dpipe.dc.OrderBy<Disk3D, double>((t) => t.CLVector(l3d)).First();
                    if (lDisk.CLVector(l3d) <= oldl)
                    { oldl = lDisk.CLVector(l3d); d3r = lDisk; }
                }
            }

            double angl = d3r == null ? 0 : d3r.AngleWN;
            Point3D p3d = d3r == null ? new Point3D(0, 0, 0) : d3r.CenterPoint;

            if (b_vs == null)
                b_vs = new ViewSides(true, true, true, true);

            Pipe3D pipe = new Pipe3D(MainViewPort, Dmtr * factor, Ths * factor, new LengthTB(aTB.Top, aTB.Bottom), AngleUnCute, le, angl, p3d, b_vs);
            // SetBr must be a SolidColorBrush, because its Color is read through an as cast.
            pipe.DefColor = (SetBr as SolidColorBrush).Color;
            pipe.BrushFill = SetBr;
            GeometryModel3D gm = pipe._mv3D.Content as GeometryModel3D;

            // Metal pipes get emissive, diffuse and specular layers; others get a plain diffuse
            // brush.
            if (bmetal)
                gm.Material = GetSurfaceMaterial((SetBr as SolidColorBrush).Color);
            else
                gm.Material = new DiffuseMaterial() { Brush = SetBr };

            MainViewPort.Children.Add(pipe._mv3D);
            
            return pipe;
        }

        /// <summary>
        /// Builds a pipe like NewPipe but does not add it to the viewport; AddPipe does that. It
        /// also copies the brush opacity and freezes the geometry model, so its material and mesh
        /// become read-only. bmetal and b_vs keep whatever the last NewPipe or NewBit3D call left.
        /// </summary>
        public Pipe3D CreatePipe(double Dmtr, double Ths, LengthTB aTB, System.Windows.Media.Brush SetBr, double AngleUnCute)
        {
            List<PointC3D> le = new List<PointC3D>();
            double factor = dIDFactor == 0 ? Pipe3D.IDFactor : dIDFactor;

            if (aTB.Top > aTB.Bottom) aTB.Bottom = aTB.Top;

            if (aTB.Top > aTB.Bottom)
                MessageBox.Show(string.Format("Input parameters Error!<|>\n Top MD: <{0}>,\n Bottom MD: <{1}>,\n Diameter: <{2}>", (aTB.Top), (aTB.Bottom), (Dmtr)));

            foreach (ITracePoint itp in GetPoints(aTB.Top, aTB.Bottom))
                le.Add(new PointC3D(new Point3D(itp.East, itp.Depth, itp.North), 0, 0));

            Point3D l3d = le.First().Point;
            double oldl = double.MaxValue;
            Disk3D d3r = null;
            foreach (Pipe3D dpipe in Well.listP3D)
            {
                if (dpipe != null)
                {
                    Disk3D lDisk = dpipe.dc.OrderBy<Disk3D, double>((t) => t.CLVector(l3d)).First();
                    if (lDisk.CLVector(l3d) <= oldl)
                    { oldl = lDisk.CLVector(l3d); d3r = lDisk; }
                }
            }

            double angl = d3r == null ? 0 : d3r.AngleWN;
            Point3D p3d = d3r == null ? new Point3D(0, 0, 0) : d3r.CenterPoint;

            if (b_vs == null)
                b_vs = new ViewSides(true, true, true, true);

            Pipe3D fPipe = new Pipe3D(MainViewPort, Dmtr * factor, Ths * factor, new LengthTB(aTB.Top, aTB.Bottom), AngleUnCute, le, angl, p3d, b_vs);
            fPipe.dOpacity = SetBr.Opacity;
            fPipe.DefColor = (SetBr as SolidColorBrush).Color;
            fPipe.BrushFill = SetBr;
            
            GeometryModel3D gm = fPipe._mv3D.Content as GeometryModel3D;

            if (bmetal)
                gm.Material = GetSurfaceMaterial((SetBr as SolidColorBrush).Color);
            else
                gm.Material = new DiffuseMaterial() { Brush = SetBr };
            gm.Freeze();

            return fPipe;
        }

        public void AddPipe(Pipe3D aPipe)
        {
            // Adds the visual that Pipe3D.GetMV3D returns for the pipe.
            MainViewPort.Children.Add(Pipe3D.GetMV3D(aPipe));
        }

        /// <summary>
        /// Only one bit is kept per well. The first call builds it, colours it and adds it to the
        /// viewport. Later calls only pass the new path points to Move on that first bit and return
        /// it.
        /// </summary>
        public Bit3D NewBit3D(WElement element, Color color, bool metal)
        {
            bmetal = metal;

            List<PointC3D> le = new List<PointC3D>();

            if (element.Top > element.Bottom) element.Bottom = element.Top;

            string errm = string.Empty;
            if (element.Top > element.Bottom)
                errm = string.Format("Input parameters Error!<*>\n Top MD: <{0}>,\n Bottom MD: <{1}>\n Diameter<{2}>", (element.Top), (element.Bottom), (element.ID));
            if (errm != string.Empty)
                MessageBox.Show(errm);

            foreach (ITracePoint itp in GetPoints(element.Top, element.Bottom))
                le.Add(new PointC3D(new Point3D(itp.East, itp.Depth, itp.North), 0, 0));

            if (Well.listB3D.Count == 0)
            {
                Bit3D b = new Bit3D(element, le, dIDFactor == 0 ? Pipe3D.IDFactor : dIDFactor);
                Well.listB3D.Add(b);

                if (bmetal)
                    b.SetMaterial(GetSurfaceMaterial(color));
                else
                    b.SetColor(color);

                MainViewPort.Children.Add(b.GetMVBit3D);
            }
            else
                Well.listB3D.FirstOrDefault().Move(le);

            // Input errors are recorded on the bit as well as shown in the message box.
            if (errm != string.Empty) Well.listB3D.FirstOrDefault().l_errors.Add(errm);
            return Well.listB3D.FirstOrDefault();
        }

        public void DeletePipe(Pipe3D aPipe)
        {
            // Removes only the visual; the pipe stays in any list that holds it, such as
            // Well.listP3D.
            MainViewPort.Children.Remove(aPipe._mv3D);
        }

        public void DeleteBit(Bit3D aBit)
        {
            // Removes only the visual; the bit stays in Well.listB3D.
            MainViewPort.Children.Remove(aBit.GetMVBit3D);
        }

        /// <summary>
        /// The emissive layer keeps the colour bright under any lighting, the diffuse layer adds
        /// shading, and a white specular layer with power 30 adds highlights.
        /// </summary>
        public MaterialGroup GetSurfaceMaterial(System.Windows.Media.Color colour)
        {
            MaterialGroup mg = new MaterialGroup();
            EmissiveMaterial em = new EmissiveMaterial(new SolidColorBrush(colour));
            mg.Children.Add(em);
            mg.Children.Add(new DiffuseMaterial(new SolidColorBrush(colour) { Opacity = 1.0f }));
            SpecularMaterial sm = new SpecularMaterial(new SolidColorBrush(Colors.White), 30);
            mg.Children.Add(sm);
            return mg;
        }

        /// <summary>
        /// Removes, by type name, every ModelVisual3D and ScreenSpaceLines3D child after index 0,
        /// keeping child 0 and any other type. It then empties the trajectory, the well's pipe
        /// list, the surveys and the grid.
        /// </summary>
        public void DeleteScene()
        {
            int count = 1;

            // count advances only past kept children, because RemoveAt shifts the next child into
            // the same index.
            while (MainViewPort.Children.Count > count)
            {
                string vhType = MainViewPort.Children[count].GetType().Name;

                if (vhType == "ModelVisual3D" || vhType == "ScreenSpaceLines3D")
                    MainViewPort.Children.RemoveAt(count);
                else
                    count += 1;
            }

            if (SLDirection != null)
            {
                if (SLDirection.SList != null)
                    SLDirection.SList.Clear();
            }

            if (Well != null)
                if (Well.listP3D != null)
                    Well.listP3D.Clear();

            ClrSurveys();
            ClearGridScale();
        }

        /// <summary>
        /// Same removal as DeleteScene, but it keeps the trajectory, pipe list and survey lists so
        /// the scene can be rebuilt from them.
        /// </summary>
        public void ClearScene()
        {
            int count = 1;

            while (MainViewPort.Children.Count > count)
            {
                string vhType = MainViewPort.Children[count].GetType().Name;

                if (vhType == "ModelVisual3D" || vhType == "ScreenSpaceLines3D")
                    MainViewPort.Children.RemoveAt(count);
                else
                    count += 1;
            }

            ClearGridScale();
        }
        #region Event handlers

        #region MyEvents

        private void MainViewPort_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            LDPoint = e.GetPosition(MainViewPort);
        }

        private void button1_Click_2(object sender, RoutedEventArgs e)
        {
            // Steps the marker 5 units; the DHMarker case moves it and redraws the section.
            casep.DHMarker += -5;
        }
        private void button3_Click_1(object sender, RoutedEventArgs e)
        {
            casep.DHMarker += 5;
        }

        private void button14_Click(object sender, RoutedEventArgs e)
        {
            // Text that is not a number leaves the marker where it is.
            double depth;
            // Applies the depth typed in dhMarker.
            if (double.TryParse(dhMarker.Text, out depth))
                casep.DHMarker = depth;
        }

        private void button2_Click_1(object sender, RoutedEventArgs e)
        {
            ViewCamera(1);
        }

        private void button6_Click(object sender, RoutedEventArgs e)
        {
            ViewCamera(2);
        }

        /// <summary>
        /// Drag offsets from the previous MMove, compared against the next move.
        /// </summary>
        double dxx = 0;
        double dyy = 0;

        /// <summary>
        /// While the left button is held, takes the offset from LDPoint. It flips the sign of any
        /// axis whose offset shrank since the last move: last dx 30 and now 20 gives dx -20. It
        /// then redraws the section if a viewer and a well exist.
        /// </summary>
        private void MMove(MouseEventArgs e)
        {
            Point txt = e.GetPosition(MainViewPort);
            double dx = 0;
            double dy = 0;
            
             if (e.LeftButton == MouseButtonState.Pressed)
             {
                 dx = (txt.X - LDPoint.X);
                 dy = (txt.Y - LDPoint.Y);

                 if (Math.Abs(dx) < Math.Abs(dxx)) dx = dx * -1;
                 if (Math.Abs(dy) < Math.Abs(dyy)) dy = dy * -1;

                 dxx = dx;
                 dyy = dy;

                 if (vpl != null)
                     if (GetWell != null)
                        DrawPipes2D(GetWell.GetPipes(vpl.CurDepth));
             }
        }

        /// <summary>
        /// The marker depth is negated because depth runs down negative Y. The section drawn is at
        /// the viewer's CurDepth after the move.
        /// </summary>
        private void SetMarker()
        {
            if (vpl != null)
                if (GetWell != null)
                {
                    vpl.SetMarkerPosition(-casep.DHMarker);
                    DrawPipes2D(GetWell.GetPipes(vpl.CurDepth));
                }
        }

        /// <summary>
        /// Draws a ring centred on canvas1, using ActualWidth and ActualHeight or, before layout,
        /// Width and Height. It returns when either half-size is 0.
        /// </summary>
        private void DrawCircle(double Radius, double Tkn, System.Windows.Media.Color clr)
        {
            Radius = Radius / zoomscale;
            Tkn = Tkn / zoomscale;
            double xp = ((canvas1.ActualWidth > 0) ? canvas1.ActualWidth / 2.0f : canvas1.Width / 2.0f);
            double yp = ((canvas1.ActualHeight > 0) ? canvas1.ActualHeight / 2.0f : canvas1.Height / 2.0f);
            
            if (yp == 0 || xp == 0) return;
            
            Point ch = new Point(xp, yp);
            // Sizes are first divided by zoomscale, then the ring extends half the radius plus the
            // thickness from the centre. Radius 200 and Tkn 20 at zoom 2 give 100 and 10, so tkn =
            // 60 and the ellipse is 120 pixels wide with a 10-pixel stroke.
            double tkn = (Radius / 2.0f) + Tkn;

            var vEllipse = new Ellipse()
            {
                Height = tkn * 2.0f,
                Width = tkn * 2.0f,
                Stroke = new SolidColorBrush(clr),
                StrokeThickness = (Tkn),
                Margin = new Thickness(ch.X - tkn, ch.Y - tkn, 0, 0)
            };
            canvas1.Children.Add(vEllipse);
        }

        private void DrawPipes2D(List<Pipe2D> lpp2d)
        {
            // Clears the whole canvas, so the scale is redrawn after the rings each time.
            canvas1.Children.Clear();
            foreach (Pipe2D p2d in lpp2d)
            {
                DrawCircle(p2d.dDiameter, p2d.dThickness, p2d.clrColor);
            }

            // vpl must be set here. (int) truncates before the negation: CurDepth -152.7 shows as
            // 152.
            CurentDH.Content = string.Format("{0:0.##}, {1}", -(int)(vpl.CurDepth), this.msrLengthDepth);
            DrawScalePlace();
        }

        /// <summary>
        /// Draws red ticks at x 43 from the canvas middle outward: short every 2 px, medium every
        /// 10 and long every 50. Labels every 50 px at x 20 show the pixel distance from the middle
        /// times zoomscale. A 10-px grid is drawn right of x 70. With a canvas 400 px high, midY is
        /// 200, and the label at y 250 reads 100 at zoom 2.
        /// </summary>
        private void DrawScalePlace()
        {
            int left = 70;
            int lmarker = 43;
            int stmarker = 20;
            int scbast = 5;
            int sc5ost = 1;
            int sc50ost = 25;
            int sc10ost2 = 10;
            int sc5ost2 = 5;

            int cw = (int)canvas1.ActualWidth;
            int ch = (int)canvas1.ActualHeight;

            // Horizontal grid lines start at 70 and end 5 pixels short of the right edge.
            int stx = cw - (left + scbast);

            int midX = cw / 2;
            int midY = ch / 2;

            for (int ytickw = midY; ytickw < midY * 2; ytickw += 2)
                DrawScaleLine(new Point(lmarker, ytickw), new Point(lmarker + sc5ost2, ytickw), 0.1);

            // Upward loops stop above y 1.
            for (int ytickwn = midY; ytickwn > sc5ost; ytickwn -= 2)
                DrawScaleLine(new Point(lmarker, ytickwn), new Point(lmarker + sc5ost2, ytickwn), 0.1);

            for (int ytickw = midY; ytickw < midY * 2; ytickw += 10)
                DrawScaleLine(new Point(lmarker, ytickw), new Point(lmarker + sc10ost2, ytickw), 0.3);

            for (int ytickwn = midY; ytickwn > sc5ost; ytickwn -= 10)
                DrawScaleLine(new Point(lmarker, ytickwn), new Point(lmarker + sc10ost2, ytickwn), .3);

            for (int ytickw = midY; ytickw < midY * 2; ytickw += 50)
                DrawScaleLine(new Point(lmarker, ytickw), new Point(lmarker + sc50ost, ytickw), 1);

            for (int ytickwn = midY; ytickwn > sc5ost; ytickwn -= 50)
                DrawScaleLine(new Point(lmarker, ytickwn), new Point(lmarker + sc50ost, ytickwn), 1);

            for (int yrtickw = midY; yrtickw < midY * 2; yrtickw += 50)
                OutScaleText(ScaleLabel((yrtickw - midY)), stmarker, yrtickw - 7);

            for (int yrtickwn = midY; yrtickwn > sc5ost; yrtickwn -= 50)
                OutScaleText(ScaleLabel((yrtickwn - midY) * -1), stmarker, yrtickwn - 7);


            for (int yline = midY; yline < midY * 2; yline += 10)
                DrawScaleLine(new Point(left, yline), new Point(left + stx, yline), .1);

            for (int ylinen = midY; ylinen > sc5ost; ylinen -= 10)
                DrawScaleLine(new Point(left, ylinen), new Point(left + stx, ylinen), .1);


            for (int xline = midX; xline < midX * 2; xline += 10)
                DrawScaleLine(new Point(xline, sc5ost), new Point(xline, sc5ost + midY * 2), 0.1);

            for (int xlinen = midX; xlinen > left; xlinen -= 10)
                DrawScaleLine(new Point(xlinen, sc5ost), new Point(xlinen, sc5ost + midY * 2), .1);
        }

        private string ScaleLabel(double value)
        {
            return (value * zoomscale).ToString();
        }

        private void OutScaleText(string text, int left, int top)
        {
            // Red labels at 85% opacity, placed by margin on the canvas.
            TextBlock tb = new TextBlock() { FontSize = 10, Foreground = new SolidColorBrush(Colors.Red) { Opacity = 0.85 }, Text = text };
            Thickness m = new Thickness(left, top, 0, 0);
            tb.Margin = m;

            canvas1.Children.Add(tb);
        }
        private void DrawScaleLine(Point start, Point end, double tkn)
        {
            // Red line in canvas coordinates with the given stroke thickness.
            var line = new Line() { X1 = start.X, Y1 = start.Y, X2 = end.X, Y2 = end.Y, StrokeThickness = tkn };
            line.Stroke = new SolidColorBrush(Colors.Red);
            canvas1.Children.Add(line);
        }
        private void button9_Click_1(object sender, RoutedEventArgs e)
        {
            ViewCamera(5);
        }

        private void button7_Click(object sender, RoutedEventArgs e)
        {
            ViewCamera(3);
        }

        private void button8_Click_2(object sender, RoutedEventArgs e)
        {
            ViewCamera(4);
        }

        


        /// <summary>
        /// Adds a black quad from sPoint to ePoint, raised by dline on Y. Its triangles are listed
        /// in both windings, so it is visible from either side.
        /// </summary>
        private void AddLine(Point3D sPoint, Point3D ePoint, double dline)
        {
            DiffuseMaterial mat = new DiffuseMaterial(new SolidColorBrush(Colors.Black));

            GeometryModel3D geomodel = new GeometryModel3D(new MeshGeometry3D()
            {
                Positions = { sPoint, ePoint, 
                    new Point3D(ePoint.X, ePoint.Y + dline, ePoint.Z), 
                    new Point3D(sPoint.X, sPoint.Y + dline, sPoint.Z)
                },

                TriangleIndices = { 0, 1, 2, 0, 2, 3, 2, 1, 0, 3, 2, 0 },
            }, mat);

            Model3DGroup visual = new Model3DGroup();
            visual.Children.Add(geomodel);
            ModelVisual3D mod = new ModelVisual3D();
            mod.Content = visual;
            MainViewPort.Children.Add(mod);
        }

        private System.Windows.Media.Media3D.Vector3D ToVector(Point3D p3d1, Point3D p3d2)
        {

            // Vector from p3d2 to p3d1.
            return new System.Windows.Media.Media3D.Vector3D(p3d1.X - p3d2.X, p3d1.Y - p3d2.Y, p3d1.Z - p3d2.Z);
        }

        /// <summary>
        /// Drag state: pxy and CamPosClick hold the mouse point and camera position captured at
        /// press, NullPos means nothing is captured, and stMouseUp tells the move handler whether a
        /// press is active.
        /// </summary>
        private Point pxy = new Point(0, 0);
        private Point3D NullPos = new Point3D(0, 0, 0);
        private Point3D CamPosClick = new Point3D(0, 0, 0);
        private Boolean stMouseUp = true;
        /// <summary>
        /// Current scale grid; null before CreateGrid and after ClearGridScale.
        /// </summary>
        private Grid3D GridScale;
        
        // move camera
        private void MainViewPort_MouseMove_1(object sender, MouseEventArgs e)
        {
            // Pans the camera from its position at press, not step by step, by twice the mouse
            // offset times the look-direction length times 0.0004. A look length of 1000 and a 50
            // px drag give 100 * 0.4 = 40 units. Vertical motion changes Y. Horizontal motion
            // changes Z, with the sign taken from the look direction.
            Point txt = e.GetPosition(MainViewPort);
            double dx = (txt.X - pxy.X); dx *= 2;
            double dy = (txt.Y - pxy.Y); dy *= 2;

            if (e.LeftButton == MouseButtonState.Pressed && !stMouseUp)
            {
                Vector3D v3d = MainViewPort.Camera.LookDirection;

                double rangle = v3d.Length * 0.0004;

                Point3D cp = (this.CamPosClick);
                int kx = (v3d.X > 0 ? -1 : 1); 
                int kz = (v3d.Z > 0 ? 1 : -1);
                Point3D newp = new Point3D(cp.X, cp.Y + dy * rangle, cp.Z + dx * kx * rangle);
               
                // When |X| < |Z| the camera looks mainly along Z, so horizontal drags move X
                // instead.
                if (Math.Abs(v3d.X) < Math.Abs(v3d.Z))
                    newp = new Point3D(cp.X + dx * kz *rangle, cp.Y + dy * rangle, cp.Z);

                MainViewPort.Camera.Position = newp;
                
                return;
            }

            // With no drag, the depth readout follows the point under the mouse once a grid
            // exists, unless a double click has frozen it.
            if (_sizes == null) return;

            if (GridScale != null)
            {
                Point3D? pnt = MainViewPort.FindNearestPoint(e.GetPosition(MainViewPort));

                if (!StopDepthMarker && pnt.HasValue)
                {
                    // Writing umTVD updates the depth label through the umTVD case.
                    casep.umTVD = pnt.Value.Y;
                    GridScale.SetMarkerDepthXYZ(pnt.Value);
                }
            }
        }

        /// <summary>
        /// Toggled by each double click to freeze or resume depth tracking.
        /// </summary>
        bool StopDepthMarker = false;
        private void MainViewPort_MouseDown(object sender, MouseButtonEventArgs e)
        {
            stMouseUp = false;
            Point txt = e.GetPosition(MainViewPort);
            // The start is captured only once per press; MouseUp and
            // MainViewPort_MouseLeftButtonDown_1 reset it to NullPos.
            if (CamPosClick == NullPos)
            { CamPosClick = MainViewPort.Camera.Position; pxy = new Point(txt.X, txt.Y); }
            if (e.ClickCount > 1)
                StopDepthMarker = !StopDepthMarker;
        }

        private void MainViewPort_MouseUp(object sender, MouseButtonEventArgs e)
        {
            stMouseUp = true;
            CamPosClick = NullPos;
            pxy = new Point(0, 0);
        }

        private void button2_Click_2(object sender, RoutedEventArgs e)
        {
            ViewCamera(1);
        }

        

        private void button4_Click(object sender, RoutedEventArgs e)
        {
            ViewCamera(2);
        }

        private void button5_Click(object sender, RoutedEventArgs e)
        {
            ViewCamera(3);
        }

        
        #endregion

        private void MainViewPort_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            // Clears the drag start point and camera position.
            CamPosClick = NullPos; pxy = new Point(0, 0);
        }

        /// <summary>
        /// Scales the camera position about the origin and aims it at the grid centre. The camera
        /// is offset by the lithology wall when visiblelitologyh is set. D is the distance at which
        /// a sphere of radius MaxXYZ / 2 fills the view, and K is 0.4 times the current distance
        /// over D. Example: MaxXYZ 1000, FOV 45 and a square view give D = 500 / tan 22.5° ≈ 1207.
        /// At distance 2414, K = 0.8, so the position is multiplied by 0.8.
        /// </summary>
        private void AutoZoom()
        {
            if (GridScale == null) return;
            SizeScene sc = GridScale.SizesGrid;

            double _R = sc.MaxXYZ / 2;
            double wCylinder = casep.visiblelitologyh ? (Liths.ThkLayWall) : (0);

            Point3D cp = MainViewPort.Camera.Position;
            Point3D p1 = new Point3D(cp.X - wCylinder, cp.Y, cp.Z + wCylinder);

            if(MainViewPort.CameraController == null) return;
            Point3D p2 = new Point3D(sc.cxm - wCylinder, sc.cym, sc.czm + wCylinder);

            Vector3D V3 = new Vector3D(p2.X - p1.X, p2.Y - p1.Y, p2.Z - p1.Z);
            
            double width = MainViewPort.CameraController.ActualWidth;
            double height = MainViewPort.CameraController.ActualHeight;
            double d = (MainViewPort.Camera as PerspectiveCamera).FieldOfView;

            // For wide views the angle is divided by height / width, so it grows: 800 x 400 and 45
            // give 90. Tall views use the plain field of view.
            double ratio = height / width;
            double rad = d / ratio;

            if (width < height) rad = d;

            // 57.29577951308232 is degrees per radian, so the half-angle is converted for
            // Math.Tan.
            double D = _R / Math.Tan(rad / 2 / 57.29577951308232);

            double K = Math.Sqrt(Math.Pow((V3.X), 2) + Math.Pow((V3.Y), 2) + Math.Pow((V3.Z), 2)) / D;
            K = K * 0.4;

            Point3D newCam = new Point3D(p1.X * K, p1.Y * K, p1.Z * K);
            MainViewPort.Camera.Position = newCam;
            MainViewPort.Camera.LookDirection = new Vector3D(p2.X - newCam.X, p2.Y - newCam.Y, p2.Z - newCam.Z);

        }

        /// <summary>
        /// Clamps the controller's target. Y stays if it lies within [sc.Y, 0], otherwise it
        /// becomes sc.Y / 2. Z stays if it lies within [zm, zM], otherwise it becomes 0. X is
        /// always reset to sc.xm.
        /// </summary>
        private void SetCameraTarget()
        {
            if (GridScale != null)
                if (MainViewPort.CameraController != null)
                {
                    SizeScene sc = GridScale.SizesGrid;
                    Point3D p2 = MainViewPort.CameraController.CameraTarget;
                    double yTarg = p2.Y <= 0 ? (p2.Y >= sc.Y ? p2.Y : sc.Y / 2) : (sc.Y / 2);
                    double zTarg = p2.Z <= sc.zM ? (p2.Z >= sc.zm ? p2.Z : 0) : 0;
                    MainViewPort.CameraController.CameraTarget = new Point3D(sc.xm, yTarg, zTarg);
                    MainViewPort.CameraController.UpdateLayout();
                }
        }
        #endregion

        private void button6_Click_4(object sender, RoutedEventArgs e)
        {
            double depth;
            // Only changes the text; button14 applies it. It adds 1 and then truncates, so 12.7
            // becomes "13".
            if (Double.TryParse(dhMarker.Text, out depth))
                dhMarker.Text = ToIntStr(depth + 1);
        }

        private void button7_Click_1(object sender, RoutedEventArgs e)
        {
            // The spin box never goes below 0. Text that is not a number is left as it is.
            double depth;
            // 0.5 passes the check and gives -0.5, which truncates to "0".
            if (Double.TryParse(dhMarker.Text, out depth) && depth > 0)
                dhMarker.Text = ToIntStr(depth - 1);
        }

        private void viewdmarker_Checked(object sender, RoutedEventArgs e)
        {
            // Flips the stored flag on each event; the ShowDepthMarker case redraws or hides the
            // marker.
            casep.ShowDepthMarker = !casep.ShowDepthMarker;
        }

        private void btnAbout_Click(object sender, RoutedEventArgs e)
        {
            // Title and version caption come from the resources and are shown with the assembly
            // version.
            string v1 = W3DControl.Properties.Resources.text3DViewer;
            string v2 = W3DControl.Properties.Resources.text3DViewerVersion;

            MessageBox.Show(String.Format("{0}.\n{1}: {2}", v1, v2, VersionInfo));
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ViewCamera(5);
        }

        /// <summary>
        /// Writes the viewport through HelixToolkit's BitmapExporter into a file created or
        /// overwritten at fileName. The using block closes the stream even if Export throws.
        /// </summary>
        private static void ExportKerkythea(Viewport3D view, string fileName, Brush background, int width, int height)
        {
            var exporter = new BitmapExporter();
            using (var stream = new FileStream(fileName, FileMode.Create))
                exporter.Export(view, stream);

        }
    }
}

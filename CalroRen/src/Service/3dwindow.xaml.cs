/*
 * A WPF user control that loads a Wavefront OBJ file into its 3D scene. LoadObj builds a model
 * group holding the control's DirectionalLight and gets a visual from WavefrontObjLoader. It gives
 * that visual the group as content and appends it to the obj container. The Loaded handler
 * forwards its arguments to LoadControl.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using Model.ComponentModel.Services;

namespace Service
{
    /// <summary>
    /// Interaction logic for _3DWindow.xaml
    /// </summary>
    public partial class _3DWindow : UserControl
    {

        private PerspectiveCamera myPCamera;
        private System.Windows.Point mousePosition;
        private Boolean trackingMouseMove;
        public _3DWindow()
        {
            InitializeComponent();
        }
        void UserContorl_UnLoaded(object sender, RoutedEventArgs e)
        {

        }

        public void UnLoadControl(object sender, RoutedEventArgs e)
        {


        }

        void UserContorl_Loaded(object sender, RoutedEventArgs e)
        {
            LoadControl(sender, e);
        }

        public void LoadControl(object sender, RoutedEventArgs e)
        {


        }

        /// <summary>
        /// Each call appends another visual to obj, and nothing here removes earlier ones, so
        /// repeated calls accumulate visuals in the scene.
        /// </summary>
        public void LoadObj(string filePath)
        {
            Model3DGroup cGroup = new Model3DGroup();
            cGroup.Children.Add(this.DirectionalLight);

            WavefrontObjLoader wl = new WavefrontObjLoader();
            ModelVisual3D objVisual = wl.LoadObjFile(filePath);
            // The visual's content becomes the group that holds the light, so the light goes into
            // the scene through this visual.
            objVisual.Content = cGroup;
            obj.Children.Add(objVisual);
        }

        private void MouseWheel_In3DModel(object sender, MouseWheelEventArgs e)
        {

        }

        private void MouseDown_In3DModel(object sender, MouseButtonEventArgs e)
        {


        }

        private void MouseUp_In3DModel(object sender, MouseButtonEventArgs e)
        {


        }

        private void MouseMove_In3DModel(object sender, MouseEventArgs e)
        {

        }


    }

}

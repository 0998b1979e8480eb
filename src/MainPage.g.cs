// What the Silverlight build generates from MainPage.xaml.
namespace WcfDataServiceSample.SL {
    public partial class MainPage : System.Windows.Controls.UserControl {
        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/WcfDataServiceSample.SL;component/MainPage.xaml", System.UriKind.Relative));
        }
    }
}

using System.Windows;

namespace restrimer
{
    /// <summary>
    /// Логика взаимодействия для index.xaml
    /// </summary>
    public partial class index : Window
    {
        public index()
        {
            InitializeComponent();
        }
    }
}

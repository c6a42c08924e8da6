public partial class Stores_Items {
}

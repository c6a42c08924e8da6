public partial class Stores_stockregister {
}

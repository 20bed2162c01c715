// Stands in for the app store's billing result types named by IStoreManager (Define.cs).
// No store runs here: nothing is ever paid.
public class PaymentResult { }
public class StoreRestoreResult { }
public class RestoreProductParam { }

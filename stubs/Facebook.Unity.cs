// Stand-in for the Facebook SDK: VehicleControl only names its namespace, which must sit in the
// same compilation as src/, since only there does an empty namespace exist.
namespace Facebook.Unity { }

/*
 * A short static entry point that passes parsing to JSONNode.Parse.
 */
namespace SimpleJSON {
    public static class JSON {
        public static JSONNode Parse(string aJSON) {
            return JSONNode.Parse(aJSON);
        }
    }
}

/*
 * Declares CC_BinaryBlob_Class, which holds no state and has only a parameterless constructor.
 */
namespace PelvoTro {
    public class CC_BinaryBlob_Class {
        public CC_BinaryBlob_Class() {
        }
    }
}

/*
 * Declares an interface that returns a Hashtable and has a separate method to initialize it.
 */
using System.Collections;

public interface InterfacePartsList {
    Hashtable getIdArrayPosHash();
    void      initIdArrayPosHash();
}

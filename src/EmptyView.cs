/*
 * A view with no behaviour beyond what View provides.
 */
using UnityEngine;

public class EmptyView : View {

}

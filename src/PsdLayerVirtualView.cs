/*
 * Scroll settings: a direction enum whose only member, Vertical, is 1, and an effect enum of None,
 * MomentumAndSpring and Magnet.
 */
using UnityEngine;


public enum PsdLayerVirtualViewScrollDirection {
  Vertical = 1
}


public enum PsdLayerVirtualViewScrollEffect {
  None,
  MomentumAndSpring,
  Magnet
}

/*
 * Edits an AtvBlock4CFG in place: it adds, removes, sorts and clears its image and camera track
 * nodes. Add and the remove methods build a new array and replace the block's array, so code
 * holding the old array stops seeing later changes. Add appends at the end, so Sort must be called
 * afterwards when time order matters. Images are removed only on an exact Time match, while
 * cameras match within 0.01.
 */
using System;
using System.Collections.Generic;

namespace CallaVio.ATV.Shared
{
    public class AtvDAO4CFG
    {
        /// <summary>
        /// Orders image nodes by ascending Time. Array.Sort is unstable, so nodes with equal Time
        /// may swap places.
        /// </summary>
        public class ImageNodeComparer : IComparer<AtvImageTrackNode>
        {
            public int Compare(AtvImageTrackNode _left, AtvImageTrackNode _right)
            {
                return _left.Time.CompareTo(_right.Time);
            }
        }

        public class CameraNodeComparer : IComparer<AtvCameraTrackNode>
        {
            public int Compare(AtvCameraTrackNode _left, AtvCameraTrackNode _right)
            {
                return _left.Time.CompareTo(_right.Time);
            }
        }

        public AtvBlock4CFG block;

        public AtvDAO4CFG(AtvBlock4CFG _block)
        {
            this.block = _block;
        }

        public void Sort()
        {
            if (block != null) {
                Array.Sort<AtvImageTrackNode>(block.Items, new ImageNodeComparer());
                Array.Sort<AtvCameraTrackNode>(block.Cameras, new CameraNodeComparer());
            }
        }

        public void Clear()
        {
            // Resets each slot to its default value but keeps the lengths of both arrays. An
            // encoder therefore still writes the same counts, now with default entries.
            if (block.Items == null)
                return;

            Array.Clear(block.Items, 0, block.Items.Length);
            Array.Clear(block.Cameras, 0, block.Cameras.Length);
        }

        /// <summary>
        /// Copies the current nodes into a list and appends the new one, so each add costs a full
        /// copy. A null array becomes a one-element array.
        /// </summary>
        public void Add(AtvImageTrackNode _item)
        {
            if (block != null) {
                if (this.block.Items == null) {
                    this.block.Items = new AtvImageTrackNode[1];
                    this.block.Items[0] = _item;

                    return;
                }

                List<AtvImageTrackNode> list = new List<AtvImageTrackNode>();
                foreach (AtvImageTrackNode node in this.block.Items) {
                    list.Add(node);
                }

                if (list != null) {
                    list.Add(_item);
                    this.block.Items = list.ToArray();
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as the image Add, but for the camera track.
        /// </summary>
        public void Add(AtvCameraTrackNode _cam)
        {
            if (block != null) {
                if (this.block.Cameras == null) {
                    this.block.Cameras = new AtvCameraTrackNode[1];
                    this.block.Cameras[0] = _cam;

                    return;
                }

                List<AtvCameraTrackNode> list = new List<AtvCameraTrackNode>();
                foreach (AtvCameraTrackNode node in this.block.Cameras) {
                    list.Add(node);
                }

                if (list != null) {
                    list.Add(_cam);
                    this.block.Cameras = list.ToArray();
                }
            }
        }

        /// <summary>
        /// Removes only the first node whose Time equals _time exactly, so a time that is off by
        /// any rounding removes nothing.
        /// </summary>
        public void RemoveImage(float _time)
        {
            List<AtvImageTrackNode> nodes = new List<AtvImageTrackNode>();
            {
                foreach (AtvImageTrackNode node in this.block.Items) {
                    nodes.Add(node);
                }
            }

            if (nodes != null) {
                foreach (AtvImageTrackNode node in nodes) {
                    if (node.Time.CompareTo(_time) == 0) {
                        nodes.Remove(node);
                        // The break right after Remove is required, because resuming the foreach
                        // over a changed list throws InvalidOperationException.
                        break;
                    }
                }

                this.block.Items = nodes.ToArray();
            }
        }

        public void RemoveCamera(float _time)
        {
            List<AtvCameraTrackNode> nodes = new List<AtvCameraTrackNode>();
            {
                foreach (AtvCameraTrackNode node in this.block.Cameras) {
                    nodes.Add(node);
                }
            }

            if (nodes != null) {
                foreach (AtvCameraTrackNode node in nodes) {
                    // Matches within 0.01 in either direction. With _time 2.0, a node at 2.005 is
                    // removed but a node at 2.02 is kept.
                    float diff = node.Time - _time;
                    if (diff < 0) diff *= -1.0f;

                    if (diff < 0.01) {
                        nodes.Remove(node);
                        break;
                    }
                }

                this.block.Cameras = nodes.ToArray();
            }
        }
    }
}

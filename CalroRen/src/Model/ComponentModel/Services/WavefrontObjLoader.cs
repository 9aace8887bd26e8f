using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Model.ComponentModel.Services
{
    /// <summary>
    /// Reads a Wavefront OBJ file: vertices (v), texture coordinates (vt), normals (vn) and faces
    /// (f, polygons split into a triangle fan; indices 1-based or negative from the end). Each
    /// object or group (o, g) becomes a named child visual with its own mesh; materials are not
    /// read, every mesh is drawn in one grey material.
    /// </summary>
    public class WavefrontObjLoader
    {
        private readonly List<Point3D> positions = new List<Point3D>();
        private readonly List<Point> textureCoordinates = new List<Point>();
        private readonly List<Vector3D> normals = new List<Vector3D>();

        /// <summary>
        /// The meshes are children of the returned visual, whose own Content is left free.
        /// </summary>
        public ModelVisual3D LoadObjFile(string filePath)
        {
            ModelVisual3D root = new ModelVisual3D();
            string name = Path.GetFileNameWithoutExtension(filePath);
            MeshGeometry3D mesh = new MeshGeometry3D();
            foreach (string rawLine in File.ReadAllLines(filePath))
            {
                string[] parts = rawLine.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0)
                {
                    continue;
                }
                switch (parts[0])
                {
                    case "v":
                        positions.Add(new Point3D(ToDouble(parts[1]), ToDouble(parts[2]), ToDouble(parts[3])));
                        break;
                    case "vt":
                        textureCoordinates.Add(new Point(ToDouble(parts[1]), 1 - ToDouble(parts[2])));
                        break;
                    case "vn":
                        normals.Add(new Vector3D(ToDouble(parts[1]), ToDouble(parts[2]), ToDouble(parts[3])));
                        break;
                    case "f":
                        for (int i = 2; i + 1 < parts.Length; i++)
                        {
                            AddCorner(mesh, parts[1]);
                            AddCorner(mesh, parts[i]);
                            AddCorner(mesh, parts[i + 1]);
                        }
                        break;
                    case "o":
                    case "g":
                        AddMesh(root, name, mesh);
                        name = parts.Length > 1 ? parts[1] : string.Empty;
                        mesh = new MeshGeometry3D();
                        break;
                }
            }
            AddMesh(root, name, mesh);
            return root;
        }

        /// <summary>
        /// A corner is "v", "v/vt", "v//vn" or "v/vt/vn"; it gets its own vertex in the mesh.
        /// </summary>
        private void AddCorner(MeshGeometry3D mesh, string corner)
        {
            string[] indices = corner.Split('/');
            mesh.TriangleIndices.Add(mesh.Positions.Count);
            mesh.Positions.Add(positions[ToIndex(indices[0], positions.Count)]);
            if (indices.Length > 1 && indices[1].Length > 0)
            {
                mesh.TextureCoordinates.Add(textureCoordinates[ToIndex(indices[1], textureCoordinates.Count)]);
            }
            if (indices.Length > 2 && indices[2].Length > 0)
            {
                mesh.Normals.Add(normals[ToIndex(indices[2], normals.Count)]);
            }
        }

        private static void AddMesh(ModelVisual3D root, string name, MeshGeometry3D mesh)
        {
            if (mesh.Positions.Count == 0)
            {
                return;
            }
            GeometryModel3D model = new GeometryModel3D(mesh, new DiffuseMaterial(Brushes.LightGray));
            model.BackMaterial = model.Material;
            ModelVisual3DWithName visual = new ModelVisual3DWithName();
            visual.Name = name;
            visual.Content = model;
            root.Children.Add(visual);
        }

        private static int ToIndex(string index, int count)
        {
            int i = int.Parse(index, CultureInfo.InvariantCulture);
            return i < 0 ? count + i : i - 1;
        }

        private static double ToDouble(string value)
        {
            return double.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}

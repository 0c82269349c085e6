using UnityEngine;
using System.Reflection;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using System.Globalization;

/// <summary>
/// Класс FBX для работы с 3D-моделью, содержащий объекты и иерархию сцены. Этот класс представляет 
/// объект FBX, содержащий иерархию объектов Unity, представленных 
/// в 3D-модели. Помимо этого, этот класс содержит реализацию используемых материалов, а 
/// также данные о перемещении объекта.
/// </summary>
public class FBX : MonoBehaviour
{
    /// <summary>
    /// Базовый путь к модели FBX.
    /// </summary>
    private string basepath;

    /// <summary>
    /// Камера Unity.
    /// </summary>
    public Camera userMainCamera;
    /// <summary>
    /// Массив материалов FBX.
    /// </summary>
    public Material[] userMaterials;
    /// <summary>
    /// Материал, используемый для выделения.
    /// </summary>
    public Material materialSelected;
    /// <summary>
    /// Материал, используемый для выделения в прозрачном состоянии. 
    /// </summary>
    public Material materialTransparent;
    /// <summary>
    /// Номер слоя FBX.
    /// </summary>
    public int layerFbxSubObject;

    /// <summary>
    /// Путь к файлу FBX.
    /// </summary>
    private string filePath { get; set; }
    /// <summary>
    /// Путь к объекту FBX в сцене.
    /// </summary>
    public string objPath { get; set; }
    /// <summary>
    /// Была ли успешная загрузка.
    /// </summary>
    public bool Success { get; set; }

    private void Start()
    {
        Success = true;
        filePath = objPath;
        if (!string.IsNullOrEmpty(objPath))
        {
            if (!objPath.Contains("http://"))
            {
                /// Добавить базовый протокол к URI и path.
                basepath = System.IO.Path.GetDirectoryName(objPath);
                objPath = "file://" + objPath;
                /// Добавляем разделитель каталогов, чтобы мы могли легко добавить
                /// obj-filename
                basepath = "file://" + basepath + System.IO.Path.DirectorySeparatorChar;
            }
            else
            {
                // The base keeps everything up to and including the last slash: for a/b/m.fbx it
                // is a/b/.
                basepath = objPath.IndexOf("/") == -1 ? string.Empty : objPath.Substring(0, objPath.LastIndexOf("/") + 1);
            }

            // Nothing is loaded when objPath is null or empty.
            StartCoroutine(Populate(objPath));
        }
    }

    /// <summary>
    /// Заполняет 3D-модель в соответствии с файлом FBX.
    /// </summary>
    /// <param name='path'>
    /// Путь к файлу FBX.
    /// </param>
    public IEnumerator Populate(string path)
    {
        WWW loader = new WWW(path);
        yield return loader;
        if (loader.error != null)
        {
            Debug.Log("File Not Found");
            this.Success = false;
            FileIO.Loaded(false);
            yield break;
        }

        string fileContent = loader.text;

        // Для начала попытаемся использовать ASCII- версию 
        bool asciiSuccess = Load(fileContent);

        // Load returns false only when Parse finds no Geometry, Model or Connection element at
        // all, and that empty result is taken as the sign of a binary file.
        if (!asciiSuccess)
        {
            /// Отлично, это двоичный файл! 
            /// Запускаю конвертер
            string resultPath = LoadBinary(filePath);

            if (!string.IsNullOrEmpty(resultPath))
            {
                loader = new WWW(resultPath);
                yield return loader;
                if (loader.error != null)
                {
                    Debug.Log("File Not Found");
                }

                fileContent = loader.text;

                /// Использовать выходной файл от конвертера
                this.Success = Load(fileContent);
            }
            else
            {
                this.Success = false;
            }
        }
        else
        {
            this.Success = asciiSuccess;
        }

        FileIO.Loaded(true);
        if (this.Success)
        {
            // Only this component is destroyed; the created child objects stay in the scene. On
            // failure it remains so that OnGUI can show the message.
            Destroy(this);
        }
    }

    /// <summary>
    /// Обрабатывает внутриигровое отображение GUI.
    /// </summary>
    private void OnGUI()
    {
        // Start sets Success to true before loading, so the box appears only after Populate
        // reports a failure. Dismissing it removes the component.
        if (!this.Success)
        {
            if (GUIUtility2.ShowMessageBox("Invalid FBX File"))
            {
                Success = true;
                Destroy(this);
            }
        }
    }

    /// <summary>
    /// Преобразует двоичный файл FBX в ASCII-файл во временном каталоге и возвращает путь к нему.
    /// </summary>
    /// <param name='path'>
    /// Путь к файлу FBX
    /// </param>
    private string LoadBinary(string path)
    {
        string fileName = Path.GetFileName(path);
        // The output goes to the temp folder under the input's file name, so two inputs with the
        // same name share one output path.
        string tempFile = Path.Combine(Path.GetTempPath(), fileName);

        System.Diagnostics.Process p = new System.Diagnostics.Process();
        // The converter is expected in the current working directory; its arguments are input
        // path, output path and /ascii.
        p.StartInfo = new System.Diagnostics.ProcessStartInfo(Directory.GetCurrentDirectory() + "//FbxConverter.exe", string.Format(" \"{0}\" \"{1}\" /ascii", path, tempFile))
        {
            UseShellExecute = false,
            ErrorDialog = false,
            CreateNoWindow = true,
        };
        p.Start();
        // Blocks until the converter exits; a nonzero exit code means no output is used and
        // loading fails.
        p.WaitForExit();
        int exitCode = p.ExitCode;
        p.Close();

        if (exitCode != 0)
        {
            return null;
        }

        return "file://" + tempFile;
    }

    /// <summary>
    /// Загружает FBX из ascii-кода
    /// </summary>
    /// <param name='source'>
    /// Содержимое файла FBX в формате ASCII.
    /// </param>
    private bool Load(string source)
    {
        List<FBXElement> elements = Parse(source);
        List<GameObject> meshes = new List<GameObject>();
        FBXElement model = null;

        if (elements.Count == 0)
            return false;

        /// Факты:
        /// 
        /// 1) Геометрия FBX может содержать много Моделей. 
        /// 
        /// 2) Каждая Модель может иметь много Материалов и Текстур 
        /// 
        /// 3) The parent model of the Geometry (the mesh) contains all the elements 
        /// of it: scale, position, rotation.
        /// 
        /// 4) Each Geometry of the FBX is connected to a Model of the FBX. Some 
        /// Geometries may not be connected.
        /// 
        /// 5) Each model may contain more than one Model as children. In which case, 
        /// the child will be also connected to the Geometry. They will share it as 
        /// a sibling, so both Models will have the same thing.
        /// 
        /// 6) Each Model may have an semantic name given in the Model declaration 
        /// itself. This goes into the a Property70 element, such as: 
        /// ```P: "Lcl Rotation", "Lcl Rotation", "", "A",0,0,1```
        /// 
        /// 
        /// 
        /// So... To get:
        /// 
        /// 1) All Geometries (Go to 2)
        /// 2) From each Geometry, query all the connections, and search for a 
        /// Model that is connected to the Geometry.
        /// 3) Check if the Model has a semantically meaningful name, use if it 
        /// does.
        /// 
        /// References
        /// 
        /// http://docs.autodesk.com/FBX/2014/ENU/FBX-SDK-Documentation/index.html?url=cpp_ref/_view_scene_8cxx-example.html,topicNumber=cpp_ref__view_scene_8cxx_example_htmla114b9a1-735e-40f5-b694-67b2e0dc56a5

        foreach (FBXElement geometry in elements.Where(x => x.ObjectType == "Geometry"))
        {
            // Connection elements are linked to a geometry only through the shared Id.
            var connections = elements.Where(x => x.Id == geometry.Id && x.ObjectType == "Connection").ToList();

            if (connections.Count > 0)
            {
                // Pick the first one in all cases. Otherwise the model gets cloned
                // an assigned to another geometry with different materials, causing 
                // replication of meshes.
                FBXElement connection = connections.FirstOrDefault();
                if (connection != null)
                {
                    // The model is the element whose Id equals the connection's second property.
                    // With no match the model is null and a default object is created.
                    model = elements.Where(x => x.Id == connection.Properties[1]).FirstOrDefault();
                }
            }
            else
            {
                model = null;
            }


            // A null model still produces an object named FbxLoadSample with a default transform
            // and -90 degrees on X.
            GameObject gmo = this.CreateGameObject(model);
            AddPolygonMesh("Mesh", gmo, Color.white,
                       geometry.GetProperty<float[]>("Vertex"),
                       geometry.GetProperty<int[]>("VertexIndex"),
                       geometry.GetProperty<float[]>("UV"));


            meshes.Add(gmo);

        }

        // Colliders are added once, after every mesh has been built, in a single call over all
        // created objects.
        MeshOp.AddReducedMeshColliders(meshes.ToArray(), "progmesh");    // Добавить коллайдеры к мешу

        // The whole model is turned to face the camera, so userMainCamera must be assigned.
        gameObject.transform.LookAt(userMainCamera.transform.position);

        for(int count=transform.childCount, n=0;n<count;n++)
        {
            GameObject subObject=transform.GetChild(n).gameObject;
            subObject.layer=layerFbxSubObject;
            // Every child of this transform, not only the ones created above, gets the layer and
            // the shared userMaterials array, which replaces the white material set in
            // AddPolygonMesh.
            subObject.renderer.materials=this.userMaterials;
        }




        return true;
    }

    /// <summary>
    /// Создает игровой объект с FBX как родитель всех объектов FBX.
    /// </summary>
    /// <param name='model'>
    /// Element of FBX data that represents the model.
    /// </param>
    public GameObject CreateGameObject(FBXElement model)
    {
        GameObject gameObject = new GameObject();

        /// установить поворот 
        float rotationX = -90.0f;
        float rotationY = 0.0f;
        float rotationZ = 0.0f;

        float positionX = 0.0f;
        float positionY = 0.0f;
        float positionZ = 0.0f;

        float scaleX = 1.0f;
        float scaleY = 1.0f;
        float scaleZ = 1.0f;

        string name = "FbxLoadSample";

        // Получите название модели
        if (model != null)
        {
            // Properties[1] is the second header token before the model's opening brace; its
            // Model:: prefix is stripped to give the object name.
            name = model.Properties[1].Replace("Model::", string.Empty);

            // Get the model's position and rotation from its properties
            var properties = model.GetProperty<FBXElement>("Property70");

            // Keys keep their surrounding quotes because AssembleQuotes retains them, hence the
            // quoted names in these lookups. As in the example below, the three numbers sit at
            // indices 4 to 6.
            var rotation = properties.GetProperty<string[]>("\"PreRotation\"");
            var position = properties.GetProperty<string[]>("\"Lcl Translation\"");
            var scale = properties.GetProperty<string[]>("\"Lcl Scaling\"");

            // Example P: "Lcl Rotation", "Lcl Rotation", "", "A",0,0,1
            if (rotation != null)
            {
                try
                {
                    // float.TryParse writes 0 into its out argument on failure, so the -90 default
                    // for X has to be restored explicitly. An entry with fewer than seven tokens
                    // throws on the index and is caught below, keeping whatever was already
                    // parsed.
                    if (!float.TryParse(rotation[4], NumberStyles.Any, CultureInfo.InvariantCulture, out rotationX))
                    {
                        rotationX = -90;
                    }
                    if (!float.TryParse(rotation[5], NumberStyles.Any, CultureInfo.InvariantCulture, out rotationY))
                    {
                        rotationY = 0;
                    }
                    if (!float.TryParse(rotation[6], NumberStyles.Any, CultureInfo.InvariantCulture, out rotationZ))
                    {
                        rotationZ = 0;
                    }
                }
                catch
                {
                    Debug.Log("Ошибка разбора поворота");
                }
            }

            if (position != null)
            {
                try
                {
                    float.TryParse(position[4], NumberStyles.Any, CultureInfo.InvariantCulture, out positionX);
                    float.TryParse(position[5], NumberStyles.Any, CultureInfo.InvariantCulture, out positionY);
                    float.TryParse(position[6], NumberStyles.Any, CultureInfo.InvariantCulture, out positionZ);
                }
                catch
                {
                    Debug.Log("Ошибка разбора переноса");
                }
            }

            if (scale != null)
            {
                try
                {
                    float.TryParse(scale[4], NumberStyles.Any, CultureInfo.InvariantCulture, out scaleX);
                    float.TryParse(scale[5], NumberStyles.Any, CultureInfo.InvariantCulture, out scaleY);
                    float.TryParse(scale[6], NumberStyles.Any, CultureInfo.InvariantCulture, out scaleZ);
                }
                catch
                {
                    Debug.Log("Ошибка разбора масштабирования");
                }
            }
        }

        gameObject.name = name;
        gameObject.transform.parent = this.gameObject.transform;
        // Translation and scaling are multiplied by 0.01: a translation of 250 becomes 2.5, and a
        // scaling of 100 becomes 1.
        gameObject.transform.localPosition = new Vector3(positionX * 0.01f, positionY * 0.01f, positionZ * 0.01f
                );
        gameObject.transform.localScale = new Vector3(scaleX * 0.01f, scaleY * 0.01f, scaleZ * 0.01f
                );
        gameObject.transform.Rotate(rotationX, rotationY, rotationZ);

        return gameObject;
    }

    /// <summary>
    /// Добавляет меш в game object, используя свойства mesh filter
    /// и mesh renderer..
    /// </summary>
    /// <param name='gmo'>
    /// Отфильтрованные и отрендеренные game object
    /// </param>
    /// <param name='vertices'>
    /// Вершины массива для меша
    /// </param>
    ///  <param name='vertexIndex'>
    /// Порядок, в котором вершина должна быть подсоединена, чтобы иметь корректную
    /// оболочку мешу.
    /// </param>
    public void AddMesh(string name, GameObject gmo, Color col, float[] vertices, int[] vertexIndex, float[] uv)
    {
        Mesh fbxMesh = new Mesh();
        fbxMesh.name = name;

        /// Отклонить порядок вершин
        for (int i = 0; i < vertexIndex.Length; i += 3)
        {
            // Treats every polygon as a triangle and flips only each third index, so 0,1,-3
            // becomes 0,1,2. The index count must be a multiple of three.
            vertexIndex[i + 2] = ~vertexIndex[i + 2];
        }

        Vector3[] verts = new Vector3[vertices.Length / 3];
        for (int i = 0, n = 0; i < vertices.Length; i += 3)
        {
            verts[n++] = new Vector3(vertices[i], vertices[i + 1], vertices[i + 2]
                );
        }

        fbxMesh.vertices = verts;
        fbxMesh.triangles = vertexIndex;
        fbxMesh.uv = new Vector2[verts.Length];
        fbxMesh.RecalculateNormals();

        /// создать фильтр меша и прикрепить данные меша
        gmo.AddComponent<MeshFilter>().mesh = fbxMesh;

        /// создать меш рендер и установить цвет меша.
        gmo.AddComponent<MeshRenderer>().renderer.material.color = col;
    }

    public void AddPolygonMesh(string name, GameObject gmo, Color col, float[] vertices, int[] vertexIndex, float[] uv)
    {
        Mesh fbxMesh = new Mesh();
        fbxMesh.name = name;

        /// Отклонить порядок вершин
        /// (последний индекс многоугольника отрицателен; многоугольник разбивается веером на треугольники)
        List<int> triangles = new List<int>();
        // Worked example of the fan split: indices 0,1,2,-4 describe a quad whose last index is
        // ~(-4) = 3, giving triangles (0,1,2) and (0,2,3). A triangle 4,5,-7 gives only (4,5,6).
        // Negative entries are flipped inside the caller's array itself, so the same array must
        // not be passed through this twice.
        for (int i = 0, first = 0; i < vertexIndex.Length; i++)
        {
            if (vertexIndex[i] < 0)
            {
                vertexIndex[i] = ~vertexIndex[i];
                for (int j = first + 1; j < i; j++)
                {
                    triangles.AddRange(new int[] { vertexIndex[first], vertexIndex[j], vertexIndex[j + 1] });
                }
                first = i + 1;
            }
        }
        vertexIndex = triangles.ToArray();

        {
            // vertices holds x,y,z triples, so its length must be a multiple of three.
            Vector3[] verts = new Vector3[vertices.Length / 3];
            for (int i = 0, n = 0; i < vertices.Length; i += 3)
            {
                verts[n++] = new Vector3(vertices[i], vertices[i + 1], vertices[i + 2]
                    );
            }

            Vector2[] generatedUV=RecalculateUV(uv, verts.Length);

            fbxMesh.vertices = verts;
            fbxMesh.triangles = vertexIndex;
            fbxMesh.uv = generatedUV;
            // The same UV set is assigned to all three channels.
            fbxMesh.uv1 = generatedUV;
            fbxMesh.uv2 = generatedUV;
        }

        fbxMesh.RecalculateNormals();

        /// создать фильтр меша и прикрепить данные меша
        gmo.AddComponent<MeshFilter>().mesh = fbxMesh;

        /// создать меш рендер и установить цвет меша.
        gmo.AddComponent<MeshRenderer>().renderer.material.color = col;
    }

    /// <summary>
    /// Пересчитывает UV-координаты.
    /// </summary>
    /// <returns>Список сгенерированных UV-координат.</returns>
    /// <param name="uv">Uv.</param>
    private Vector2[] RecalculateUV(float[] uv, int countUV)
    {

        int count = countUV * 2;
        // Теперь все значения UV-координат записываются в ОДНУ строку.
        float[] uvValues = new float[count];
        
        for (int i = 0; i < count; i++)
        {
            // Only the last 2*countUV values are used, so any leading numbers that are not UV data
            // are skipped. With 4 vertices and 10 values, uv[2] to uv[9] become four pairs. uv
            // must hold at least 2*countUV values, one pair per vertex in vertex order.
            uvValues[i] = uv[uv.Length - count + i];
        }

        count = countUV;// Сохраняем количество точек
        Vector2[] generatedUV = new Vector2[count];
        for (int i = 0; i < count; i++)
        {
            generatedUV[i] = new Vector2(uvValues[i*2], uvValues[i*2+1]);
        }
        return generatedUV;
    }

    public void AddMirroredMesh(string name, GameObject gmo, Color col, float[] vertices, int[] vertexIndex, float[] uv)
    {
        Mesh fbxMesh = new Mesh();
        fbxMesh.name = name;

        /// Отклонить порядок вершин
        for (int i = 0; i < vertexIndex.Length; i += 3)
        {
            // The same triangle-only flip as in AddMesh; the caller's array is changed in place.
            vertexIndex[i + 2] = ~vertexIndex[i + 2];
        }

        Vector3[] verts = new Vector3[vertices.Length / 3];
        for (int i = 0, n = 0; i < vertices.Length; i += 3)
        {
            // Y and Z are swapped; the array is then reversed, so triangle index k ends up
            // pointing at original vertex count-1-k.
            verts[n++] = new Vector3(vertices[i], vertices[i + 2], vertices[i + 1]  // Зеркально отражено по оси Y
                );
        }

        // Переворачиваем значения массива:
        var mirroredVerts = verts.Reverse().ToArray<Vector3>();


        Vector2[] generatedUV=RecalculateUV(uv, verts.Length);

        fbxMesh.triangles = vertexIndex;
        fbxMesh.vertices = mirroredVerts;
        fbxMesh.RecalculateNormals();
        fbxMesh.uv = generatedUV;
        fbxMesh.uv1 = generatedUV;
        fbxMesh.uv2 = generatedUV;

        /// создать фильтр меша и прикрепить данные меша
        gmo.AddComponent<MeshFilter>().mesh = fbxMesh;

        /// создать меш рендер и установить цвет меша.
        gmo.AddComponent<MeshRenderer>().renderer.material.color = col;
    }

    /// <summary>
    /// Объекты разбора FBX.
    /// </summary>
    /// <param name='content'>
    /// Полное содержание файла FBX
    /// </param>
    public List<FBXElement> Parse(string content)
    {
        // Tokens are scanned at any depth; each known section header hands the reader to its own
        // parser, which consumes that section. Reading stops at end of input or at Takes:.
        bool eof = false;
        int brackets = 0;
        string token;

        FBXReader reader = new FBXReader(content);
        List<FBXElement> geometries = new List<FBXElement>();


        while (!eof)
        {
            token = reader.NextToken(out eof);
            switch (token)
            {

                case "{":
                    brackets++;
                    break;

                case "}":
                    brackets--;
                    break;

                /// -- GEOMETRIES
                case "Geometry:":
                    geometries.Add(ParseGeometry(reader));
                    break;

                /// -- MODELS
                case "Model:":
                    // Models, geometries and connections share one list and are told apart later
                    // by ObjectType.
                    geometries.Add(ParseModel(reader));
                    break;

                /// -- CONNECTIONS
                case "Connections:":
                    geometries.AddRange(ParseConnections(reader));
                    break;

                /// -- EOF
                case "Takes:":
                    eof = true;
                    break;

                default:
                    break;
            }
        }

        return geometries;
    }

    /// <summary>
    /// Получить модели (элемент иерархии объектов Unity) из FBX. Этот метод также 
    /// вызывает ParseProperties70 для получения свойств моделей и последующего добавления
    /// их в объекты FBX. 
    /// </summary>
    /// <param name='reader'>
    /// Reader.
    /// </param>
    public FBXElement ParseModel(FBXReader reader)
    {
        bool curly = false;
        string token = string.Empty;
        int brackets = 0;

        FBXElement element = new FBXElement("Model");
        bool parseExtraNames = false;
        // Tokens before the first opening brace form the model header and go into Properties in
        // order. The loop ends when the braces balance back to zero or the reader signals the end.
        while (!curly)
        {

            token = reader.NextToken(out curly);

            if (!parseExtraNames)
            {
                if (token != "{")
                {
                    element.Properties.Add(token);
                }
                else
                {
                    parseExtraNames = true;
                }
            }

            switch (token)
            {

                case "{":
                    brackets++;
                    // Jumps straight to Properties70:, so nothing else in the model block is read.
                    reader.ReadUntilToken("Properties70:");
                    break;

                case "}":
                    brackets--;
                    curly = brackets == 0 ? true : curly;
                    break;

                case "Properties70:":

                    element.SetProperty<FBXElement>("Property70", ParseProperties70(reader));
                    reader.ReadUntilToken("}");
                    break;

                default:
                    break;
            }

        }

        return element;
    }

    /// <summary>
    /// Parse the FBX model/geometry connections.
    /// </summary>
    /// <param name='reader'>
    /// Reader.
    /// </param>
    public List<FBXElement> ParseConnections(FBXReader reader)
    {
        bool curly = false;
        string token = string.Empty;

        List<FBXElement> content = new List<FBXElement>();

        while (!curly)
        {

            token = reader.NextToken(out curly);

            if (token == "}")
            {
                curly = true;
            }

            // Connections are taken from tokens that start with ; and mention Geometry. Of the
            // next five tokens, the fourth and fifth are stored when the first one mentions Model.
            if (token.StartsWith(";") && token.Contains("Geometry"))
            {
                string[] tks = reader.GetTokens(5, out curly);
                string first = tks.FirstOrDefault();
                if (first.Contains("Model"))
                {
                    FBXElement element = new FBXElement("Connection");
                    element.Properties.Add(tks[3]);
                    element.Properties.Add(tks[4]);
                    content.Add(element);
                }
            }


        }

        return content;
    }

    /// <summary>
    /// Parse FBX Geometry
    /// </summary>
    /// <returns>
    /// The geometry.
    /// </returns>
    /// <param name='reader'>
    /// Reader.
    /// </param>
    public FBXElement ParseGeometry(FBXReader reader)
    {
        bool curly = false;
        string token = string.Empty;
        int brackets = 0;

        FBXElement element = new FBXElement("Geometry");
        bool parseExtraNames = false;
        while (!curly)
        {

            token = reader.NextToken(out curly);

            if (!parseExtraNames)
            {
                if (token != "{")
                {
                    element.Properties.Add(token);
                }
                else
                {
                    parseExtraNames = true;
                }
            }

            switch (token)
            {

                case "{":
                    brackets++;
                    break;

                case "}":
                    brackets--;
                    curly = brackets == 0 ? true : curly;
                    break;

                case "Properties70:":

                    element.SetProperty<FBXElement>("Property70", ParseProperties70(reader));
                    break;

                case "Vertices:":
                    element.SetProperty<float[]>("Vertex", ParseVertices(reader));
                    break;

                case "PolygonVertexIndex:":
                    element.SetProperty<int[]>("VertexIndex", ParsePolygonVertexIndex(reader));
                    break;

                case "Edges:":
                    element.SetProperty<int[]>("Edges", ParseEdges(reader));
                    break;

                case "LayerElementUV:":
                    float[] parsedUV = ParseLayerElementUV(reader);
      
                    // ParseLayerElementUV collects every number up to the first closing brace of
                    // the layer; the first two of them are dropped here. RecalculateUV later keeps
                    // only the tail of what remains.
                    int count = parsedUV.Length - 2;// Пропускаем первые две строки
                   
                    float[] uv = new float[count];
                    for (int i = 0; i < count; i++)
                    {
                        uv[i] = parsedUV[i + 2];
                    }
                    element.SetProperty<float[]>("UV", uv);
                    break;

                default:
                    break;
            }

        }

        return element;
    }

    /// <summary>
    /// Parse the layer element UV.
    /// </summary>
    /// <returns>
    /// The layer element UV.
    /// </returns>
    /// <param name='reader'>
    /// Reader.
    /// </param>
    public float[] ParseLayerElementUV(FBXReader reader)
    {
        bool curly = false;
        string token = string.Empty;
        float number = 0.0f;
        List<float> vertices = new List<float>();
        while (!curly)
        {

            token = reader.NextToken(out curly);

            // Returns at the first closing brace; tokens that do not parse as numbers are skipped.
            if (token == "}")
            {
                /// high token encountered
                return vertices.ToArray();
            }

            if (float.TryParse(token,
                    NumberStyles.Any,
                    CultureInfo.InvariantCulture, out number))
            {
                vertices.Add(number);
            }
        }

        return vertices.ToArray();
    }

    /// <summary>
    /// Parse the edges in the FBX.
    /// </summary>
    /// <returns>
    /// The edges.
    /// </returns>
    /// <param name='reader'>
    /// Reader.
    /// </param>
    public int[] ParseEdges(FBXReader reader)
    {
        bool curly = false;
        string token = string.Empty;
        int number = 0;
        List<int> vertices = new List<int>();
        while (!curly)
        {

            token = reader.NextToken(out curly);

            if (token == "}")
            {
                /// high token encountered
                return vertices.ToArray();
            }

            if (int.TryParse(token, out number))
            {
                vertices.Add(number);
            }
        }

        return vertices.ToArray();
    }

    /// <summary>
    /// parse the vertices from the FBX.
    /// </summary>
    /// <returns>
    /// The vertices.
    /// </returns>
    /// <param name='reader'>
    /// Ссылка на объект класса FBXReader.
    /// </param>
    public float[] ParseVertices(FBXReader reader)
    {
        bool curly = false;
        string token = string.Empty;
        float number = 0.0f;
        List<float> vertices = new List<float>();
        while (!curly)
        {

            token = reader.NextToken(out curly);

            // Returns at the first closing brace; tokens that do not parse as numbers are skipped.
            if (token == "}")
            {
                /// high token encountered
                return vertices.ToArray();
            }

            if (float.TryParse(token
                    , NumberStyles.Any,
                    CultureInfo.InvariantCulture, out number))
            {
                vertices.Add(number);
            }
        }

        return vertices.ToArray();
    }

    /// <summary>
    /// Parse the polygon vertex indices from the FBX.
    /// </summary>
    /// <returns>
    /// The polygon vertex index.
    /// </returns>
    /// <param name='reader'>
    /// Reader.
    /// </param>
    public int[] ParsePolygonVertexIndex(FBXReader reader)
    {
        bool curly = false;
        string token = string.Empty;
        int number = 0;
        List<int> vertices = new List<int>();
        while (!curly)
        {

            token = reader.NextToken(out curly);

            // Returns at the first closing brace; negative values mark the last index of each
            // polygon.
            if (token == "}")
            {
                /// high token encountered
                return vertices.ToArray();
            }

            if (int.TryParse(token, out number))
            {
                vertices.Add(number);
            }
        }

        return vertices.ToArray();
    }

    /// <summary>
    /// Parses the properties70 in FBX for a given model or geometry (or any FBXElement).
    /// </summary>
    /// <returns>
    /// The properties element.
    /// </returns>
    /// <param name='reader'>
    /// Reader.
    /// </param>
    public FBXElement ParseProperties70(FBXReader reader)
    {
        bool curly = false;
        string token = string.Empty;
        int brackets = 0;

        FBXElement element = new FBXElement("Property70");

        while (!curly)
        {

            token = reader.NextToken(out curly);

            switch (token)
            {

                case "{":
                    brackets++;
                    break;

                case "}":
                    brackets--;
                    curly = brackets == 0 ? true : curly;
                    break;

                case "P:":
                    // Gathers the tokens of one P: entry, stopping at the next P: or at a closing
                    // brace. The first assembled token, quotes included, becomes the key.
                    string[] tokenised = reader.GetTokensUntilToken(out curly, "P:", "}");
                    if (tokenised.Length > 0)
                    {
                        string[] assembled = AssembleQuotes(tokenised);
                        element.SetProperty<string[]>(assembled[0], assembled);
                    }
                    break;

                default:
                    break;
            }
        }

        return element;
    }

    /// <summary>
    /// Собирает строки в кавычках, разбитые пробелами при разборе,
    /// обратно в одну строку.
    /// </summary>
    /// <param name='array'>
    /// Массив строк, содержащий разобранную
    /// строку, которая была разделена пробелами при разборе.
    /// </param>
    public string[] AssembleQuotes(string[] array)
    {
        List<string> quoted = new List<string>();
        string buffer = string.Empty;
        bool bufferOpen = false;

        // Tokens "Lcl and Translation" are joined with one space into a single token "Lcl
        // Translation", quotes kept. Text after an opening quote that never closes is not
        // returned.
        foreach (string next in array)
        {
            if (next.StartsWith("\"") && next.EndsWith("\""))
            {
                quoted.Add(next);
            }
            else if (next.StartsWith("\""))
            {
                buffer = next;
                bufferOpen = true;
            }
            else if (next.EndsWith("\""))
            {
                buffer += " " + next;
                quoted.Add(buffer);
                buffer = string.Empty;
                bufferOpen = false;
            }
            else if (bufferOpen)
            {
                buffer += " " + next;
            }
            else
            {
                quoted.Add(next);
            }
        }

        return quoted.ToArray();
    }

}

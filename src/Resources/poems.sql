BEGIN;
CREATE TABLE Icons (id INTEGER PRIMARY KEY, link TEXT, pkey TEXT);
CREATE TABLE poems (id INTEGER PRIMARY KEY, pkey TEXT, words TEXT, author TEXT, title TEXT, dynasty TEXT, "desc" TEXT, "full" TEXT);
INSERT INTO Icons VALUES (1, 'hua', '花');
INSERT INTO poems VALUES (1, '花', '夜来风雨声#花落知多少', '孟浩然', '春晓', '唐', '春日清晨，听鸟声，想夜来风雨。', '春眠不觉晓，处处闻啼鸟。夜来风雨声，花落知多少。');
INSERT INTO poems VALUES (2, '花', '晓看红湿处 花重锦官城', '杜甫', '春夜喜雨', '唐', '喜春雨及时而来。', '好雨知时节，当春乃发生。晓看红湿处，花重锦官城。');
COMMIT;
